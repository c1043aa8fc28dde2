/*
 * Classes whose nesting mirrors an app services settings JSON document. Rootobject holds
 * Appservices, which holds one object per service, and the language and touch keyboard services
 * carry fields. Property names follow the JSON keys, so renaming a property changes which key is
 * read or written.
 */
using System.Collections.Generic;

namespace ProjectSettings.Data
{
    /// <summary>
    /// Json classes for the app services settings.
    /// </summary>
    public class AppSettingsServices
    {
        #region General
        /// <summary>
        /// Top level of the document. Its only content is the AppServices object.
        /// </summary>
        public class Rootobject
        {
            public Appservices AppServices { get; set; }
        }

        public class Appservices
        {
            public Languageservice LanguageService { get; set; }
            public Themeservice ThemeService { get; set; }
            public Dataservice DataService { get; set; }
            public Usermanagementservice UserManagementService { get; set; }
            public Variableservice VariableService { get; set; }
            public TouchKeyboard TouchKeyboard { get; set; }
        }

        public class Languageservice
        {
            public string DesigntimeLanguage { get; set; }
            public string RuntimeLanguage { get; set; }
            /// <summary>
            /// Stays null when the document has no locales, because the list has no initializer.
            /// </summary>
            public List<Locale> Locales { get; set; }
        }

        public class Locale
        {
            public string EnglishName { get; set; }
            public string Name { get; set; }
            public int LCID { get; set; }
            public string NativeName { get; set; }
        }

        /// <summary>
        /// Has no members, so any keys this service has in the JSON are not kept on this type.
        /// </summary>
        public class Themeservice
        {
        }

        public class Dataservice
        {
        }

        public class Usermanagementservice
        {
        }

        public class Variableservice
        {
        }

        #region TouchKeyboard
        /// <summary>
        /// The two dialog paths have defaults that apply whenever the JSON leaves them out. Both
        /// force flags default to false.
        /// </summary>
        public class TouchKeyboard
        {
            #region Declaration
            /// <summary>
            /// Numeric dialog for the touchpad dialog
            /// </summary>
            public string NumericTouchpadDialog { get; set; } = "dialogs/TouchKeyboardDialogs/NumericTouchpadDialog.html";

            /// <summary>
            /// Alphanumeric dialog for the touchpad dialog
            /// </summary>
            public string AlphanumericTouchpadDialog { get; set; } = "dialogs/TouchKeyboardDialogs/AlphanumericTouchpadDialog.html";

            /// <summary>
            /// Numeric touchpad dialog for the mobile device
            /// </summary>
            public bool ForceNumericTouchpadDialogOnMobileDevice { get; set; }

            /// <summary>
            /// Alphanumeric touchpad dialog for the mobile device
            /// </summary>
            public bool ForceAlphanumericTouchpadDialogOnMobileDevice { get; set; }
            #endregion
        }
        #endregion
        #endregion
    }
}
