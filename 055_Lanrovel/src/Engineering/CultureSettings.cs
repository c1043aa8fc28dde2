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
        /// <summary>
        /// Gets the user interface language (the thread's UI culture).
        /// </summary>
        public static CultureInfo Language
        {
            get { return Thread.CurrentThread.CurrentUICulture; }
        }

        /// <summary>
        /// Gets the regional settings (the thread's culture).
        /// </summary>
        public static CultureInfo RegionalSettings
        {
            get { return Thread.CurrentThread.CurrentCulture; }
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
