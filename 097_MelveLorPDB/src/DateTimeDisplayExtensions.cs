using System;
using System.Globalization;

namespace RaldeRen.Global.Helper
{
    public static class DateTimeDisplayExtensions
    {
        /// <summary>
        /// A time stored the way the project files store it ("yyyy-MM-dd HH:mm:ss") in the
        /// current culture's form; any other text comes back as it is.
        /// </summary>
        public static string ToRaldeRenDateTimeDisplay(this string value)
        {
            DateTime time;
            if (DateTime.TryParseExact(value, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out time))
            {
                return time.ToString(CultureInfo.CurrentCulture);
            }
            return value;
        }
    }
}
