namespace ProjectSettings.Data
{
    /// <summary>
    /// Theme json class.
    /// </summary>
    public class ThemeJson
    {
        #region Json Classes For Themes
        /// <summary>
        /// Root object for themes
        /// </summary>
        public class Rootobject
        {
            /// <summary>
            /// ResourcesObject
            /// </summary>
            public Resources resources { get; set; }
        }

        /// <summary>
        /// ResourcesObject
        /// </summary>
        public class Resources
        {
            /// <summary>
            /// Themes object
            /// </summary>
            public Themes themes { get; set; }  
        }

        /// <summary>
        /// Themes object
        /// </summary>
        public class Themes
        {
            /// <summary>
            /// LightTheme object
            /// </summary>
            public Lighttheme lighttheme { get; set; }

            /// <summary>
            /// DarkTheme object
            /// </summary>
            public Darktheme darktheme { get; set; }

            /// <summary>
            /// CustomTheme object
            /// </summary>
            public Customtheme customtheme { get; set; }
        }

        /// <summary>
        /// Basetheme object
        /// </summary>
        public class Basetheme
        {
            /// <summary>
            /// Primary color of the theme.
            /// </summary>
            public string PrimaryColor { get; set; }

            /// <summary>
            /// Primary light color of the theme.
            /// </summary>
            public string PrimaryLightColor { get; set; }

            /// <summary>
            /// Primary dark color of the theme.
            /// </summary>
            public string PrimaryDarkColor { get; set; }

            /// <summary>
            /// Accent color 1 of the theme.
            /// </summary>
            public string AccentColor1 { get; set; }

            /// <summary>
            /// Accent color 2 of the theme.
            /// </summary>
            public string AccentColor2 { get; set; }

            /// <summary>
            /// Accent color 3 of the theme.
            /// </summary>
            public string AccentColor3 { get; set; }



            /// <summary>
            /// Warning color of the theme.
            /// </summary>
            public string WarningColor { get; set; }

            /// <summary>
            /// Error color of the theme.
            /// </summary>
            public string ErrorColor { get; set; }

            /// <summary>
            /// Success color of the theme.
            /// </summary>
            public string SuccessColor { get; set; }

            /// <summary>
            /// Info color of the theme.
            /// </summary>
            public string InfoColor { get; set; }





            /// <summary>
            /// Transparent color of the theme.
            /// </summary>
            public string Transparent { get; set; }

            /// <summary>
            /// Black color of the theme.
            /// </summary>
            public string Black { get; set; }

            /// <summary>
            /// White color of the theme.
            /// </summary>
            public string White { get; set; }

            /// <summary>
            /// WhiteGrey color of the theme.
            /// </summary>
            public string WhiteGrey { get; set; }

            /// <summary>
            /// Light grey color of the theme.
            /// </summary>
            public string LightGrey { get; set; }

            /// <summary>
            /// Medium grey color of the theme.
            /// </summary>
            public string MediumGrey { get; set; }

            /// <summary>
            /// Dark grey color of the theme.
            /// </summary>
            public string DarkGrey { get; set; }

            /// <summary>
            /// Alt grey color of the theme.
            /// </summary>
            public string AltGrey { get; set; }

            /// <summary>
            /// None color of the theme.
            /// </summary>
            public string None { get; set; }






            /// <summary>
            /// Foreground color of the theme.
            /// </summary>
            public string ForegroundColor { get; set; }

            /// <summary>
            /// Alt foreground color of the theme.
            /// </summary>
            public string AltForegroundColor { get; set; }

            /// <summary>
            /// Disabled foreground color of the theme.
            /// </summary>
            public string DisabledForegroundColor { get; set; }

            /// <summary>
            /// Background color of the theme.
            /// </summary>
            public string BackgroundColor { get; set; }

            /// <summary>
            /// Alt background color of the theme.
            /// </summary>
            public string AltBackgroundColor { get; set; }

            /// <summary>
            /// App Background color of the theme.
            /// </summary>
            public string AppBackgroundColor { get; set; }

            /// <summary>
            /// Hover Background color of the theme.
            /// </summary>
            public string HoverBackgroundColor { get; set; }

            /// <summary>
            /// Alt hover background color of the theme.
            /// </summary>
            public string AltHoverBackgroundColor { get; set; }

            /// <summary>
            /// Pressed background color of the theme.
            /// </summary>
            public string PressedBackgroundColor { get; set; }

            /// <summary>
            /// Alt pressed background color of the theme.
            /// </summary>
            public string AltPressedBackgroundColor { get; set; }

            /// <summary>
            /// Checked background color of the theme.
            /// </summary>
            public string CheckedBackgroundColor { get; set; }

            /// <summary>
            /// Secondary checked background color of the theme.
            /// </summary>
            public string SecondaryCheckedBackgroundColor { get; set; }

            /// <summary>
            /// Checked hover background color of the theme.
            /// </summary>
            public string CheckedHoverBackgroundColor { get; set; }

            /// <summary>
            /// Checked pressed background color of the theme.
            /// </summary>
            public string CheckedPressedBackgroundColor { get; set; }

            /// <summary>
            /// Disabled background color of the theme.
            /// </summary>
            public string DisabledBackgroundColor { get; set; }

            /// <summary>
            /// Secondary disabled background color of the theme.
            /// </summary>
            public string SecondaryDisabledBackgroundColor { get; set; }

            /// <summary>
            /// Disabled checked background color of the theme.
            /// </summary>
            public string DisabledCheckedBackgroundColor { get; set; }





            /// <summary>
            /// Border color of the theme.
            /// </summary>
            public string BorderColor { get; set; }

            /// <summary>
            /// Alt border color of the theme.
            /// </summary>
            public string AltBorderColor { get; set; }

            /// <summary>
            /// Hover border color of the theme.
            /// </summary>
            public string HoverBorderColor { get; set; }

            /// <summary>
            /// Pressed border color of the theme.
            /// </summary>
            public string PressedBorderColor { get; set; }

            /// <summary>
            /// Checked border color of the theme.
            /// </summary>
            public string CheckedBorderColor { get; set; }

            /// <summary>
            /// Checked hover border color of the theme.
            /// </summary>
            public string CheckedHoverBorderColor { get; set; }

            /// <summary>
            /// Checked pressed border color of the theme.
            /// </summary>
            public string CheckedPressedBorderColor { get; set; }

            /// <summary>
            /// Disabled border color of the theme.
            /// </summary>
            public string DisabledBorderColor { get; set; }

            /// <summary>
            /// Disabled checked border color of the theme.
            /// </summary>
            public string DisabledCheckedBorderColor { get; set; }
        }

        /// <summary>
        /// Lighttheme object
        /// </summary>
        public class Lighttheme : Basetheme
        {
        }

        /// <summary>
        /// Darktheme object
        /// </summary>
        public class Darktheme : Basetheme
        {
        }

        /// <summary>
        /// Customtheme object
        /// </summary>
        public class Customtheme : Basetheme
        {
        }
        #endregion
    }
}
