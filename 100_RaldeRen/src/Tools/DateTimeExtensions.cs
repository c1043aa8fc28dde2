namespace RaldeRen.Tools
{
    /// <summary>
    ///   Enthält die Erweiterungsmethoden für DateTime-Objekte.
    /// </summary>
    internal static class DateTimeExtensions
    {
        /// <summary>
        ///   Gibt den Datum/Zeit-Wert im Internet- bzw. REST-Format zurück.
        /// </summary>
        /// <param name="dateTime">Der Datum/Zeit-Wert.</param>
        /// <returns>Der Datum/Zeit-Wert als Zeichenkette im Format <c>yyyy-MM-dd HH:mm:ss</c>.</returns>
        public static string ToInvariantString(this System.DateTime dateTime)
        {
            // The invariant culture keeps the Gregorian year and ':' as the time separator in
            // every thread culture; e.g. 2024-03-05 14:07:09.
            return dateTime.ToString("yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        ///   Gibt den UTC-Datum/Zeit-Wert im ISO8601-Format zurück.
        /// </summary>
        /// <param name="utcDateTime">Der Datum/Zeit-Wert.</param>
        /// <returns>Der Datum/Zeit-Wert als Zeichenkette im Format <c>yyyy-MM-ddTHH:mm:ssZ</c>.</returns>
        public static string ToISO8601String(this System.DateTime utcDateTime)
        {
            // 'Z' is written as a literal letter with no conversion, so the caller must pass a
            // value that is already UTC.
            return utcDateTime.ToString("yyyy-MM-ddTHH:mm:ssZ", System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        ///   Liefert, ob der Datum/Zeit-Wert innerhalb der Grenzen liegt.
        /// </summary>
        /// <param name="dateTime">Der Datum/Zeit-Wert.</param>
        /// <param name="from">Der von-Wert.</param>
        /// <param name="to">Der bis-Wert.</param>
        /// <returns><c>true</c>, wenn der Datum/Zeit-Wert innerhalb der Grenzen liegt.</returns>
        public static bool IsBetween(this System.DateTime dateTime, System.DateTime from, System.DateTime to)
        {
            // Both bounds are inclusive; if from is later than to, the result is always false.
            return (from <= dateTime && dateTime <= to);
        }

    }

}
