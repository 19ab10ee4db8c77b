/*
 * Checks small shared helpers. QueryResult.Success follows QueryException alone, and Message
 * prints its type only on request. Round takes midpoints to the even digit and passes null
 * through, and both libraries report the folder their own assembly sits in.
 */
using System;
using System.IO;
using PelsaLin.Framework.Common;
using PelsaLin.Framework.Common.Extension;
using PelsaLin.Framework.Common.Query;
using PelsaLin.Framework.Common.Validation;
using PelsaLin.NRatings.Common;
using Xunit;

namespace PelsaLin.Tests
{
    // Jobs 7 to 9: results and messages, rounding, and where the application is.
    public class FrameworkCommonTests
    {
        [Fact]
        public void QueryResultSuccessFollowsItsException()
        {
            var result = new QueryResult<int>();
            Assert.True(result.Success);

            // Success follows the exception on each read: setting the exception and then clearing
            // it turns Success false and then true again.
            result.QueryException = new InvalidOperationException();
            Assert.False(result.Success);

            result.QueryException = null;
            Assert.True(result.Success);
        }

        [Fact]
        public void MessagePrintsWithOrWithoutItsType()
        {
            var message = new Message(Message.MessageType.Error, "no race");

            // With true, the type name and " - " come before the text.
            Assert.Equal("Error - no race", message.ToString(true));
            Assert.Equal("no race", message.ToString());
        }

        [Fact]
        public void RoundTakesMidpointsToEvenAndKeepsNull()
        {
            // 0.125 is exactly halfway between 0.12 and 0.13 and goes to the even digit, 0.12; in
            // the same way, 2.5 goes to 2.
            Assert.Equal(0.12, 0.125.Round(2));
            Assert.Equal(2.0, ((double?)2.5).Round(0));
            Assert.Null(((double?)null).Round(2));
        }

        [Fact]
        public void ApplicationPathAndNameAreTheLibrarys()
        {
            string folder = Path.GetDirectoryName(typeof(AppVars).Assembly.Location);

            // The path is the folder of the Framework.Common assembly, not that of the test
            // runner, and the name is that assembly's full name, version included.
            Assert.Equal(folder, AppVars.GetApplicationPath());
            Assert.True(File.Exists(Path.Combine(AppVars.GetApplicationPath(), "PelsaLin.Framework.Common.dll")));
            Assert.StartsWith("PelsaLin.Framework.Common, Version=", AppVars.GetApplicationName());
            // Constants in NRatings.Common likewise gives a folder that holds its own library.
            Assert.True(File.Exists(Path.Combine(Constants.GetApplicationPath(), "PelsaLin.NRatings.Common.dll")));
        }
    }
}
