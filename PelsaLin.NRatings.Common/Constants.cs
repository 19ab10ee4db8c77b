namespace PelsaLin.NRatings.Common
{
    /// <summary>
    /// Defines resource locations for the application.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// Being const, these strings are compiled into each referencing assembly, so changing one
        /// needs those callers rebuilt.
        /// </summary>
        public const string WebsiteURL = "http://www.vendor.example/software/nratings";
        public const string HelpURL = "http://www.vendor.example/nratings_help";
        public const string SupportURL = "http://www.vendor.example/forum";
        public const string NewsURL = "http://www.vendor.example/category/software-development/nratings";
        public const string NewsFeedURL = "http://www.vendor.example/category/software-development/nratings/feed";


        /// <summary>
        /// Returns the folder of the assembly containing this class, which is the application
        /// folder only when this library is deployed beside the executable.
        /// </summary>
        public static string GetApplicationPath()
        {
            return System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
        }
    }
}
