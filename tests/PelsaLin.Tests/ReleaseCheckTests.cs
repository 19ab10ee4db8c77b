/*
 * Runs the client's release check against an AppManagerService hosted in-process on the
 * Releases.xml beside the tests. It checks four outcomes: newer releases merged into one change
 * log, no information when the version is current, a format error for a bad GUID, and an error
 * when nothing listens.
 */
using System;
using System.IO;
using System.ServiceModel;
using System.Threading;
using PelsaLin.AppManager.Client;
using PelsaLin.AppManager.Server;
using PelsaLin.Framework.Common.Validation;
using Xunit;

namespace PelsaLin.Tests
{
    // Job 1: the release check against the AppManager server stand-in, opened here on its own data.
    public class ReleaseCheckTests
    {
        private const string NRatingsGUID = "6df49c6a-b745-4e17-a91e-7ee0991c6415";

        /// <summary>
        /// The host listens at the service's fixed address; each test disposes it, which closes it
        /// so the next test can open it again.
        /// </summary>
        private static ServiceHost OpenServer()
        {
            var host = AppManagerService.CreateHost(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Releases.xml"));
            host.Open();
            return host;
        }

        /// <summary>
        /// Turns the event-based check into a plain call: the handler stores the result and sets
        /// the event.
        /// </summary>
        private static ValidatedResult<ReleasesInfo> Check(string productGUID, string currentVersion)
        {
            ValidatedResult<ReleasesInfo> result = null;
            var finished = new ManualResetEvent(false);
            var manager = new ApplicationManager();
            manager.NewReleaseCheckFinished += (sender, e) =>
            {
                result = e.ArgObject;
                finished.Set();
            };

            manager.GetReleasesInfo(productGUID, currentVersion);

            // The 90-second bound makes a lost event fail the test instead of hanging it.
            Assert.True(finished.WaitOne(TimeSpan.FromSeconds(90)));
            return result;
        }

        [Fact]
        public void OlderVersionGetsEveryNewerReleaseNewestFirst()
        {
            ValidatedResult<ReleasesInfo> result;
            using (OpenServer())
                result = Check(NRatingsGUID, "1.0.0");

            Assert.Null(result.Exception);
            Assert.Equal("1.10.0", result.ReturnObject.LatestVersion);
            // Releases newer than 1.0.0 come newest first, each with a heading of version, short
            // date and release type, then its change lines and a blank line; the dates use
            // ToShortDateString, so the expected text follows the machine's culture just as the
            // output does.
            Assert.Equal(
                "v1.10.0   (" + new DateTime(2011, 1, 20).ToShortDateString() + ", Stable)\n" +
                "- Ratings by track type\n- New version check\n- Faster season view\n\n" +
                "v1.1.0   (" + new DateTime(2010, 6, 10).ToShortDateString() + ", Beta)\n" +
                "- Loop data import\n- Pit stop data import\n\n",
                result.ReturnObject.ChangeLog);
            Assert.Equal("http://www.vendor.example/software/nratings", result.ReturnObject.AppURL);
        }

        [Fact]
        public void NewestVersionGetsNoReleasesInfo()
        {
            ValidatedResult<ReleasesInfo> result;
            using (OpenServer())
                result = Check(NRatingsGUID, "1.10.0");

            Assert.Null(result.Exception);
            // With no newer release, the result carries neither an exception nor an object.
            Assert.Null(result.ReturnObject);
        }

        [Fact]
        public void ProductGUIDThatIsNotAGUIDIsReported()
        {
            // Even with no server open, a GUID that does not parse is reported as a
            // FormatException.
            var result = Check("NRatings", "1.0.0");

            Assert.IsType<FormatException>(result.Exception);
        }

        [Fact]
        public void NoServerListeningIsReported()
        {
            // No host is opened, so the call to the fixed address fails and the failure comes back
            // in Exception, with no ReturnObject.
            var result = Check(NRatingsGUID, "1.0.0");

            Assert.NotNull(result.Exception);
            Assert.Null(result.ReturnObject);
        }
    }
}
