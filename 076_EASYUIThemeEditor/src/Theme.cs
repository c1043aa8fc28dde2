/*
 * Describes one color palette as System.Windows.Media.Color properties, annotated for two
 * consumers. Component-model attributes shape how a property grid shows it: Category groups,
 * DisplayName labels, Description fills the help text, Browsable(false) hides and ReadOnly(true)
 * locks. Newtonsoft attributes send the export-section colors through ColorHexConverter when
 * written to or read from JSON. The app-theme section is hidden from the grid and has no
 * per-property converter, yet its properties are still public and still serialized.
 */
using Newtonsoft.Json;
using System.ComponentModel;
using System.Windows.Media;
using ColorHexConverter = EASY.UI.ProjectSettings.ColorHexConverter;

namespace EASY.UI.ThemeEditor
{
    /// <summary>
    /// Plain data holder: setters only store the value and raise no change event, so any view over
    /// a Theme sees edits only when it reads the properties again.
    /// </summary>
    public class Theme
    {
        #region For Export Json File

        #region Primary Colors

        /// <summary>
        /// DisplayName changes only the grid label; the JSON key stays PrimaryColor because no
        /// JsonProperty attribute renames it. Category strings are matched by text, so the three
        /// Primary properties group together only while their strings are spelled the same.
        /// </summary>
        [Category("Primary")]
        [DisplayName("Primary Color")]
        [Description("The Primary color is the most prominent color in your visualization.")]
        [JsonConverter(typeof(ColorHexConverter))]
        public Color PrimaryColor { get; set; }

        /// <summary>
        /// Attribute arguments must be compile-time constants; joining two literals with + is
        /// allowed because the compiler folds them into one string.
        /// </summary>
        [Category("Primary")]
        [DisplayName("Primary Light Color")]
        [Description("The Primary light color is a lighter variant of the Primary color and can be used" +
            " as the prominent color in the dark theme.")]
        [JsonConverter(typeof(ColorHexConverter))]
        public Color PrimaryLightColor { get; set; }

        /// <summary>
        /// Like the two above, this color is exported and editable in the grid.
        /// </summary>
        [Category("Primary")]
        [DisplayName("Primary Dark Color")]
        [Description("The Primary dark color is a darker variant of the Primary color and can be used" +
            " for informational text.")]
        [JsonConverter(typeof(ColorHexConverter))]
        public Color PrimaryDarkColor { get; set; }

        #endregion

        #region Accent Colors

        /// <summary>
        /// The digit suffix is part of the name, so the JSON key is AccentColor1 while the grid
        /// shows Accent Color 1.
        /// </summary>
        [Category("Accent")]
        [DisplayName("Accent Color 1")]
        [Description("The Accent color 1 is used for special highlights in the visualization.")]
        [JsonConverter(typeof(ColorHexConverter))]
        public Color AccentColor1 { get; set; }

        [Category("Accent")]
        [DisplayName("Accent Color 2")]
        [Description("The Accent color 2 is used for special highlights in the visualization.")]
        [JsonConverter(typeof(ColorHexConverter))]
        public Color AccentColor2 { get; set; }

        /// <summary>
        /// Last of the three accent colors; all share the Accent category and identical attributes.
        /// </summary>
        [Category("Accent")]
        [DisplayName("Accent Color 3")]
        [Description("The Accent color 3 is used for special highlights in the visualization.")]
        [JsonConverter(typeof(ColorHexConverter))]
        public Color AccentColor3 { get; set; }

        #endregion

        #region Basic Colors

        /// <summary>
        /// Browsable(false) keeps this out of the grid and ReadOnly(true) marks its descriptor
        /// read-only, but the public setter still accepts writes from code and from JSON reads, and
        /// the converter still applies, so it is exported like the visible colors.
        /// </summary>
        [Category("Basic")]
        [Description("Transparent is used for backgrounds.")]
        [JsonConverter(typeof(ColorHexConverter))]
        [Browsable(false)]
        [ReadOnly(true)]
        public Color Transparent { get; set; }

        /// <summary>
        /// Hidden and locked the same way as Transparent.
        /// </summary>
        [Category("Basic")]
        [Description("Black is used for labels or icons.")]
        [JsonConverter(typeof(ColorHexConverter))]
        [Browsable(false)]
        [ReadOnly(true)]
        public Color Black { get; set; }

        [Category("Basic")]
        [Description("White is used in labels or icons in the dark theme.")]
        [JsonConverter(typeof(ColorHexConverter))]
        [Browsable(false)]
        [ReadOnly(true)]
        public Color White { get; set; }

        /// <summary>
        /// The only Basic color given a DisplayName; the other visible Basic colors show their raw
        /// property names, such as LightGrey.
        /// </summary>
        [Category("Basic")]
        [DisplayName("White Grey")]
        [Description("White grey is used for light backgrounds.")]
        [JsonConverter(typeof(ColorHexConverter))]
        public Color WhiteGrey { get; set; }

        [Category("Basic")]
        [Description("Light grey is used for light backgrounds, borders or disabled information.")]
        [JsonConverter(typeof(ColorHexConverter))]
        public Color LightGrey { get; set; }

        [Category("Basic")]
        [Description("Medium grey is used for backgrounds, borders or disabled information.")]
        [JsonConverter(typeof(ColorHexConverter))]
        public Color MediumGrey { get; set; }

        [Category("Basic")]
        [Description("Dark grey can be used for scales or disabled text and borders.")]
        [JsonConverter(typeof(ColorHexConverter))]
        public Color DarkGrey { get; set; }

        /// <summary>
        /// Nothing here derives the inverse described below; each Theme stores its own AltGrey, so
        /// light and dark palettes need separate values.
        /// </summary>
        [Category("Basic")]
        [Description("Alt grey is used for labels, scales or borders and is an inverse grey depending on the theme. " +
            "It is a dark grey in the light theme and a light grey in the dark theme.")]
        [JsonConverter(typeof(ColorHexConverter))]
        public Color AltGrey { get; set; }

        #endregion

        #region State Colors

        /// <summary>
        /// The four State colors have no DisplayName, so the grid labels them by property name.
        /// </summary>
        [Category("State")]
        [Description("The Warning color is used for presenting warnings.")]
        [JsonConverter(typeof(ColorHexConverter))]
        public Color WarningColor { get; set; }

        [Category("State")]
        [Description("The Error color is used for presenting errors.")]
        [JsonConverter(typeof(ColorHexConverter))]
        public Color ErrorColor { get; set; }

        [Category("State")]
        [Description("The Success color is used for showing correct information.")]
        [JsonConverter(typeof(ColorHexConverter))]
        public Color SuccessColor { get; set; }

        [Category("State")]
        [Description("The Info color is used for showing information.")]
        [JsonConverter(typeof(ColorHexConverter))]
        public Color InfoColor { get; set; }

        #endregion

        #region Foreground Colors

        /// <summary>
        /// The descriptions make Foreground and AltForeground opposites within a theme, but the
        /// class does not link them; each is set on its own.
        /// </summary>
        [Category("Foreground")]
        [Description("The Foreground color is used for labels and icons. It is dark in the light theme and light in the dark theme.")]
        [JsonConverter(typeof(ColorHexConverter))]
        public Color ForegroundColor { get; set; }

        [Category("Foreground")]
        [Description("The Alt foreground color is used for labels and icons or in the pressed state of controls. " +
            "It is light in the light theme and dark in the dark theme.")]
        [JsonConverter(typeof(ColorHexConverter))]
        public Color AltForegroundColor { get; set; }

        [Category("Foreground")]
        [Description("The Disabled foreground color is used for labels and icons in the disabled state.")]
        [JsonConverter(typeof(ColorHexConverter))]
        public Color DisabledForegroundColor { get; set; }

        #endregion

        #region Background Colors

        /// <summary>
        /// Each interaction state has its own property here; the alternate, secondary and
        /// checked-hover or checked-pressed variants of these states sit in the hidden
        /// Miscellaneous group below.
        /// </summary>
        [Category("Background")]
        [Description("The Background color is used for backgrounds of controls.")]
        [JsonConverter(typeof(ColorHexConverter))]
        public Color BackgroundColor { get; set; }

        [Category("Background")]
        [Description("The Alt background color is used for alternative backgrounds of controls.")]
        [JsonConverter(typeof(ColorHexConverter))]
        public Color AltBackgroundColor { get; set; }

        [Category("Background")]
        [Description("The App background color is the general background color of your visualization.")]
        [JsonConverter(typeof(ColorHexConverter))]
        public Color AppBackgroundColor { get; set; }

        [Category("Background")]
        [Description("The Hover background color is used for the hovering state of controls.")]
        [JsonConverter(typeof(ColorHexConverter))]
        public Color HoverBackgroundColor { get; set; }

        [Category("Background")]
        [Description("The Pressed background color is used for the pressed state of controls.")]
        [JsonConverter(typeof(ColorHexConverter))]
        public Color PressedBackgroundColor { get; set; }

        [Category("Background")]
        [Description("The Checked background color is used for the checked state of controls.")]
        [JsonConverter(typeof(ColorHexConverter))]
        public Color CheckedBackgroundColor { get; set; }

        [Category("Background")]
        [Description("The Disabled background color is used for the disabled state of controls.")]
        [JsonConverter(typeof(ColorHexConverter))]
        public Color DisabledBackgroundColor { get; set; }

        #endregion

        #region Border Colors

        /// <summary>
        /// Border states mirror the Background states; their alternate, checked-hover,
        /// checked-pressed and disabled-checked variants are likewise in the hidden Miscellaneous
        /// group.
        /// </summary>
        [Category("Border")]
        [Description("The Border color is used for borders of controls.")]
        [JsonConverter(typeof(ColorHexConverter))]
        public Color BorderColor { get; set; }

        [Category("Border")]
        [Description("The Hover border color is used for the hovering state of the control.")]
        [JsonConverter(typeof(ColorHexConverter))]
        public Color HoverBorderColor { get; set; }

        [Category("Border")]
        [Description("The Pressed border color is used for the pressed state of the control.")]
        [JsonConverter(typeof(ColorHexConverter))]
        public Color PressedBorderColor { get; set; }

        [Category("Border")]
        [Description("The Checked border color is used for the checked state of the control.")]
        [JsonConverter(typeof(ColorHexConverter))]
        public Color CheckedBorderColor { get; set; }

        [Category("Border")]
        [Description("The Disabled border color is used for the disabled state of the control.")]
        [JsonConverter(typeof(ColorHexConverter))]
        public Color DisabledBorderColor { get; set; }
        #endregion

        #endregion

        #region For App Theme
        /// <summary>
        /// From here on, properties carry Browsable(false) but no JsonConverter, so
        /// ColorHexConverter is not applied to them per property; being public, Newtonsoft still
        /// writes them unless its settings say otherwise.
        /// </summary>
        [Category("Base")]
        [Browsable(false)]
        public Color None { get; set; }

        [Category("Base")]
        [Browsable(false)]
        public Color BaseHigh { get; set; }

        [Category("Base")]
        [Browsable(false)]
        public Color BaseLow { get; set; }

        /// <summary>
        /// DefaultValue is metadata only: it does not initialize the property, so a new Theme holds
        /// the Color default here until assigned. The string is turned into a Color by the type's
        /// converter, and it affects JSON output only if the serializer uses a DefaultValueHandling
        /// other than Include.
        /// </summary>
        [DefaultValue(typeof(Color), "#FF209CDF")]
        [Category("Lanrovel")]
        [ReadOnly(true)]
        [Browsable(false)]
        public Color LanrovelCyan { get; set; }

        /// <summary>
        /// Same pattern as LanrovelCyan: metadata default, hidden, and read-only in the grid.
        /// </summary>
        [DefaultValue(typeof(Color), "#FF60C4EF")]
        [Category("Lanrovel")]
        [ReadOnly(true)]
        [Browsable(false)]
        public Color LanrovelLightCyan { get; set; }

        [DefaultValue(typeof(Color), "#FF686868")]
        [Category("Lanrovel")]
        [ReadOnly(true)]
        [Browsable(false)]
        public Color LanrovelDarkGrey { get; set; }

        /// <summary>
        /// The Secondary colors are grid-hidden but not ReadOnly, so their descriptors report them
        /// as writable.
        /// </summary>
        [Category("Secondary")]
        [Browsable(false)]
        public Color SecondaryColor { get; set; }

        [Category("Secondary")]
        [Browsable(false)]
        public Color SecondaryLightColor { get; set; }

        [Category("Secondary")]
        [Browsable(false)]
        public Color SecondaryDarkColor { get; set; }

        /// <summary>
        /// The five Chrome properties are graded by name from Low to High; no ordering or value
        /// range is enforced here.
        /// </summary>
        [Category("Chrome")]
        [Browsable(false)]
        public Color ChromeLow { get; set; }

        [Category("Chrome")]
        [Browsable(false)]
        public Color ChromeMediumLow { get; set; }

        [Category("Chrome")]
        [Browsable(false)]
        public Color ChromeMedium { get; set; }

        [Category("Chrome")]
        [Browsable(false)]
        public Color ChromeMediumHigh { get; set; }

        [Category("Chrome")]
        [Browsable(false)]
        public Color ChromeHigh { get; set; }

        /// <summary>
        /// The Miscellaneous group holds hidden variants of the visible state colors; as with the
        /// rest of this section, its Category matters only if the properties are shown somewhere.
        /// </summary>
        [Category("Miscellaneous")]
        [Browsable(false)]
        public Color BarIndicatorColor { get; set; }

        [Category("Miscellaneous")]
        [Browsable(false)]
        public Color RippleColor { get; set; }

        [Category("Miscellaneous")]
        [Browsable(false)]
        public Color ButtonRippleColor { get; set; }

        [Category("Miscellaneous")]
        [Browsable(false)]
        public Color ScrimColor { get; set; }

        [Category("Miscellaneous")]
        [Browsable(false)]
        public Color DividerColor { get; set; }

        [Category("Miscellaneous")]
        [Browsable(false)]
        public Color AltHoverBackgroundColor { get; set; }

        [Category("Miscellaneous")]
        [Browsable(false)]
        public Color AltPressedBackgroundColor { get; set; }

        [Category("Miscellaneous")]
        [Browsable(false)]
        public Color SecondaryCheckedBackgroundColor { get; set; }

        [Category("Miscellaneous")]
        [Browsable(false)]
        public Color CheckedHoverBackgroundColor { get; set; }

        [Category("Miscellaneous")]
        [Browsable(false)]
        public Color CheckedPressedBackgroundColor { get; set; }

        [Category("Miscellaneous")]
        [Browsable(false)]
        public Color SecondaryDisabledBackgroundColor { get; set; }

        [Category("Miscellaneous")]
        [Browsable(false)]
        public Color DisabledCheckedBackgroundColor { get; set; }

        [Category("Miscellaneous")]
        [Browsable(false)]
        public Color AltBorderColor { get; set; }

        [Category("Miscellaneous")]
        [Browsable(false)]
        public Color CheckedHoverBorderColor { get; set; }

        [Category("Miscellaneous")]
        [Browsable(false)]
        public Color CheckedPressedBorderColor { get; set; }

        /// <summary>
        /// Last property; each Color in this class has a same-named string property in
        /// ThemeJson.Basetheme.
        /// </summary>
        [Category("Miscellaneous")]
        [Browsable(false)]
        public Color DisabledCheckedBorderColor { get; set; }

        #endregion
    }
}
