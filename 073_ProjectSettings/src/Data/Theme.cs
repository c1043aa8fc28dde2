using EASY.UI.ProjectSettings;
using Newtonsoft.Json;
using System.ComponentModel;
using System.Windows.Media;

namespace ProjectSettings.Data
{
    /// <summary>
    /// Theme class.
    /// </summary>
    public class Theme
    {
        #region Declaration

        /// <summary>
        /// Primary Color architecture
        /// </summary>
        [DisplayName("Primary Color")]
        [Description("Primary color of the theme")]
        [Category("Primary")]
        [JsonConverter(typeof(ColorHexConverter))]
        public Color PrimaryColor { get; set; }

        /// <summary>
        /// Primary light Color architecture
        /// </summary>
        [DisplayName("Primary Light Color")]
        [Description("Primary light color of the theme")]
        [Category("Primary")]
        [JsonConverter(typeof(ColorHexConverter))]
        public Color PrimaryLightColor { get; set; }

        /// <summary>
        /// Primary dark Color architecture
        /// </summary>
        [DisplayName("Primary Dark Color")]
        [Description("Primary dark color of the theme")]
        [Category("Primary")]
        [JsonConverter(typeof(ColorHexConverter))]
        public Color PrimaryDarkColor { get; set; }

        /// <summary>
        /// Accent 1 Color architecture
        /// </summary>
        [DisplayName("Accent Color 1")]
        [Description("Accent color 1 of the theme")]
        [Category("Accent")]
        [JsonConverter(typeof(ColorHexConverter))]
        public Color AccentColor1 { get; set; }

        /// <summary>
        /// Accent 2 Color architecture
        /// </summary>
        [DisplayName("Accent Color 2")]
        [Description("Accent color 3 of the theme")]
        [Category("Accent")]
        [JsonConverter(typeof(ColorHexConverter))]
        public Color AccentColor2 { get; set; }

        /// <summary>
        /// Accent 3 Color architecture
        /// </summary>
        [DisplayName("Accent Color 3")]
        [Description("Accent color 3 of the theme")]
        [Category("Accent")]
        [JsonConverter(typeof(ColorHexConverter))]
        public Color AccentColor3 { get; set; }





        /// <summary>
        /// Transparent Color architecture
        /// </summary>
        [Category("Basic")]
        public Color Transparent { get; set; }

        /// <summary>
        /// Black Color architecture
        /// </summary>
        [Category("Basic")]
        public Color Black { get; set; }

        /// <summary>
        /// White Color architecture
        /// </summary>
        [Category("Basic")]
        public Color White { get; set; }

        /// <summary>
        /// White grey Color architecture
        /// </summary>
        [Category("Basic")]
        public Color WhiteGrey { get; set; }

        /// <summary>
        /// Light grey Color architecture
        /// </summary>
        [Category("Basic")]
        public Color LightGrey { get; set; }

        /// <summary>
        /// Medium grey Color architecture
        /// </summary>
        [Category("Basic")]
        public Color MediumGrey { get; set; }

        /// <summary>
        /// Dark grey Color architecture
        /// </summary>
        [Category("Basic")]
        public Color DarkGrey { get; set; }

        /// <summary>
        /// Alt grey Color architecture
        /// </summary>
        [Category("Basic")]
        public Color AltGrey { get; set; }





        /// <summary>
        /// Warning Color architecture
        /// </summary>
        [Category("State")]
        public Color WarningColor { get; set; }

        /// <summary>
        /// Error Color architecture
        /// </summary>
        [Category("State")]
        public Color ErrorColor { get; set; }

        /// <summary>
        /// Success Color architecture
        /// </summary>
        [Category("State")]
        public Color SuccessColor { get; set; }

        /// <summary>
        /// Info Color architecture
        /// </summary>
        [Category("State")]
        public Color InfoColor { get; set; }





        /// <summary>
        /// Foreground Color architecture
        /// </summary>
        [Category("Foreground")]
        public Color ForegroundColor { get; set; }

        /// <summary>
        /// Alt foreground Color architecture
        /// </summary>
        [Category("Foreground")]
        public Color AltForegroundColor { get; set; }

        /// <summary>
        /// Disabled foreground Color architecture
        /// </summary>
        [Category("Foreground")]
        public Color DisabledForegroundColor { get; set; }





        /// <summary>
        /// Background Color architecture
        /// </summary>
        [Category("Background")]
        public Color BackgroundColor { get; set; }

        /// <summary>
        /// Alt background Color architecture
        /// </summary>
        [Category("Background")]
        public Color AltBackgroundColor { get; set; }

        /// <summary>
        /// AppBackground Color architecture
        /// </summary>
        [Category("Background")]
        public Color AppBackgroundColor { get; set; }

        /// <summary>
        /// Hover background Color architecture
        /// </summary>
        [Category("Background")]
        public Color HoverBackgroundColor { get; set; }

        /// <summary>
        /// Pressed background Color architecture
        /// </summary>
        [Category("Background")]
        public Color PressedBackgroundColor { get; set; }

        /// <summary>
        /// Checked background Color architecture
        /// </summary>
        [Category("Background")]
        public Color CheckedBackgroundColor { get; set; }

        /// <summary>
        /// Disabled background Color architecture
        /// </summary>
        [Category("Background")]
        public Color DisabledBackgroundColor { get; set; }




        /// <summary>
        /// Border Color architecture
        /// </summary>
        [Category("Border")]
        public Color BorderColor { get; set; }

        /// <summary>
        /// Hover border Color architecture
        /// </summary>
        [Category("Border")]
        public Color HoverBorderColor { get; set; }

        /// <summary>
        /// Pressed border Color architecture
        /// </summary>
        [Category("Border")]
        public Color PressedBorderColor { get; set; }

        /// <summary>
        /// Checked border Color architecture
        /// </summary>
        [Category("Border")]
        public Color CheckedBorderColor { get; set; }

        /// <summary>
        /// Disabled border Color architecture
        /// </summary>
        [Category("Border")]
        public Color DisabledBorderColor { get; set; }
        #endregion
    }
}
