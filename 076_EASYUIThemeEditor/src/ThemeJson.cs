/*
 * Models the nested JSON shape resources, then themes, then five named theme objects as plain
 * classes for Newtonsoft. All five theme types derive from Basetheme without adding members, so
 * they share one set of string color properties whose names match Theme's Color properties one for
 * one. Values stay strings here; nothing in these classes parses or checks them.
 */
using Newtonsoft.Json;

namespace EASY.UI.ThemeEditor
{
    /// <summary>
    /// The outer class only groups the nested types and has no members of its own.
    /// </summary>
    public class ThemeJson
    {
        /// <summary>
        /// Root of the document; input without a resources key leaves this property null, so
        /// callers must check before going deeper.
        /// </summary>
        public class Rootobject
        {
            public Resources resources { get; set; }
        }

        public class Resources
        {
            public Themes themes { get; set; }
        }

        /// <summary>
        /// Lower-case property names match the JSON keys as written; Newtonsoft also matches them
        /// case-insensitively when reading, but writing emits exactly these names. Any theme key
        /// missing from the input stays null.
        /// </summary>
        public class Themes
        {
            public LightTheme lighttheme { get; set; }
            public DarkTheme darktheme { get; set; }
            public CustomTheme customtheme { get; set; }
            public CustomLightTheme customlighttheme { get; set; }
            public CustomDarkTheme customdarktheme { get; set; }
        }

        /// <summary>
        /// A string property left null is written as null by default, and an unknown key in a theme
        /// object is ignored on reading, so colors not modeled here are dropped if an object is
        /// read and written back through these classes.
        /// </summary>
        public class Basetheme
        {
            public string PrimaryColor { get; set; }
            public string PrimaryLightColor { get; set; }
            public string PrimaryDarkColor { get; set; }
            public string AccentColor1 { get; set; }
            public string AccentColor2 { get; set; }
            public string AccentColor3 { get; set; }
            public string WarningColor { get; set; }
            public string ErrorColor { get; set; }
            public string SuccessColor { get; set; }
            public string InfoColor { get; set; }
            public string Transparent { get; set; }
            public string Black { get; set; }
            public string White { get; set; }
            public string WhiteGrey { get; set; }
            public string LightGrey { get; set; }
            public string MediumGrey { get; set; }
            public string DarkGrey { get; set; }
            public string AltGrey { get; set; }
            public string None { get; set; }
            public string ForegroundColor { get; set; }
            public string AltForegroundColor { get; set; }
            public string DisabledForegroundColor { get; set; }
            public string BackgroundColor { get; set; }
            public string AltBackgroundColor { get; set; }
            public string AppBackgroundColor { get; set; }
            public string HoverBackgroundColor { get; set; }
            public string AltHoverBackgroundColor { get; set; }
            public string PressedBackgroundColor { get; set; }
            public string AltPressedBackgroundColor { get; set; }
            public string CheckedBackgroundColor { get; set; }
            public string SecondaryCheckedBackgroundColor { get; set; }
            public string CheckedHoverBackgroundColor { get; set; }
            public string CheckedPressedBackgroundColor { get; set; }
            public string DisabledBackgroundColor { get; set; }
            public string SecondaryDisabledBackgroundColor { get; set; }
            public string DisabledCheckedBackgroundColor { get; set; }
            public string BorderColor { get; set; }
            public string AltBorderColor { get; set; }
            public string HoverBorderColor { get; set; }
            public string PressedBorderColor { get; set; }
            public string CheckedBorderColor { get; set; }
            public string CheckedHoverBorderColor { get; set; }
            public string CheckedPressedBorderColor { get; set; }
            public string DisabledBorderColor { get; set; }
            public string DisabledCheckedBorderColor { get; set; }
            /// <summary>
            /// These three correspond to Theme's properties that carry DefaultValue attributes, but
            /// no default is applied in this class.
            /// </summary>
            public string LanrovelDarkGrey { get; set; }
            public string LanrovelCyan { get; set; }
            public string LanrovelLightCyan { get; set; }
            public string SecondaryColor { get; set; }
            public string SecondaryLightColor { get; set; }
            public string SecondaryDarkColor { get; set; }
            public string BaseLow { get; set; }
            public string BaseHigh { get; set; }
            public string ChromeLow { get; set; }
            public string ChromeMediumLow { get; set; }
            public string ChromeMedium { get; set; }
            public string ChromeMediumHigh { get; set; }
            public string ChromeHigh { get; set; }
            public string BarIndicatorColor { get; set; }
            public string RippleColor { get; set; }
            public string ButtonRippleColor { get; set; }
            public string ScrimColor { get; set; }
            public string DividerColor { get; set; }
        }

        /// <summary>
        /// Empty subclasses: each theme key gets its own type with identical members, so code can
        /// tell them apart by type while one Basetheme method can handle any of them.
        /// </summary>
        public class LightTheme : Basetheme
        {
        }

        public class DarkTheme : Basetheme
        {

        }

        public class CustomTheme : Basetheme
        {
        }

        public class CustomLightTheme : Basetheme
        {

        }

        /// <summary>
        /// Last of the five theme types; same shape as the other four.
        /// </summary>
        public class CustomDarkTheme : Basetheme
        {

        }
    }
}
