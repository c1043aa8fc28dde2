using System.Globalization;

namespace MelveLor
{
    /// <summary>
    /// The studio's global settings: its language and its installation folder. The studio sets
    /// them at start; the language starts as the user's UI culture.
    /// </summary>
    public class MelveLorSettings
    {
        public static MelveLorSettings Instance { get; } = new MelveLorSettings();

        public CultureInfo Culture { get; set; } = CultureInfo.CurrentUICulture;

        public string Path { get; set; }
    }
}
