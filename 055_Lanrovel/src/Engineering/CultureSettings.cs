namespace Lanrovel.Engineering
{
    using System.Globalization;
    using System.Threading;

    /// <summary>
    /// The cultures of the engineering tools: the user interface language, the regional settings
    /// for numbers and dates, and the invariant culture for texts that are not shown.
    /// </summary>
    public static class CultureSettings
    {
        private static CultureInfo language;
        private static CultureInfo regionalSettings;

        /// <summary>
        /// Gets or sets the user interface language; the thread's UI culture until one is set.
        /// </summary>
        public static CultureInfo Language
        {
            get { return language ?? Thread.CurrentThread.CurrentUICulture; }
            set { language = value; }
        }

        /// <summary>
        /// Gets or sets the regional settings; the thread's culture until one is set.
        /// </summary>
        public static CultureInfo RegionalSettings
        {
            get { return regionalSettings ?? Thread.CurrentThread.CurrentCulture; }
            set { regionalSettings = value; }
        }

        /// <summary>
        /// Gets the invariant culture.
        /// </summary>
        public static CultureInfo InvariantSettings
        {
            get { return CultureInfo.InvariantCulture; }
        }
    }
}
