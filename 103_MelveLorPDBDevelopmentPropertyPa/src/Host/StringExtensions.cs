namespace MelveLor.Development
{
    /// <summary>
    /// The studio's string helpers the pages call on property values.
    /// </summary>
    public static class StringExtensions
    {
        /// <summary>
        /// The text, or an empty string for null (as CGlobal.GetStringValue).
        /// </summary>
        public static string GetStringValue(this string value)
        {
            return CGlobal.GetStringValue(value);
        }
    }
}
