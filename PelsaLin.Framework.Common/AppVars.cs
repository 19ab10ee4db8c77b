/*
 * Reports the directory and the full name of the assembly that holds this code, using reflection.
 */
using System.IO;
using System.Reflection;

namespace PelsaLin.Framework.Common
{
    public static class AppVars
    {
        public static string GetApplicationPath()
        {
            return Path.GetDirectoryName(
                Assembly.GetExecutingAssembly().Location);
        }

        public static string GetApplicationName()
        {
            // AssemblyName.ToString gives the full display name, with version and culture, not
            // only the simple name.
            return Assembly.GetExecutingAssembly().GetName().ToString();
        }
    }
}
