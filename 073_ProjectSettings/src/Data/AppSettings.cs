/*
 * Describes the client project's general settings as one object that a property grid edits, using
 * attributes to set each entry's label, help text, group, read-only state and visibility. A
 * category such as "AppSettings|UI" places the entry in a sub-group under "AppSettings". The
 * hidden lists Themes and Languages supply the drop-down choices for the theme and language
 * entries through ItemsSourceProperty. Validation runs through the explicit IDataErrorInfo
 * members. The indexer checks one named property, returns a message or null, and records the
 * outcome in IsErrorExisting. Error reuses the indexer for a subset of properties, so the flag
 * holds only the result of the most recent check.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using AutoUpdateTextAttribute = PropertyTools.DataAnnotations.AutoUpdateTextAttribute;
using BrowsableAttribute = PropertyTools.DataAnnotations.BrowsableAttribute;
using ItemsSourcePropertyAttribute = PropertyTools.DataAnnotations.ItemsSourcePropertyAttribute;

namespace ProjectSettings.Data
{
    /// <summary>
    /// App settings class [property grid as settings]
    /// </summary>
    public class AppSettingsPropertyGrid
    {
        /// <summary>
        /// Class for property grid
        /// </summary>
        [DisplayName("AppSettings")]
        [Description("Tool to edit general settings of the client project(s).")]
        [Category("AppSettings")]
        public class AppSettings : IDataErrorInfo
        {
            #region Declaration section

            /// <summary>
            /// Web socket port.
            /// </summary>
            [DisplayName("Parameter of web socket port")]
            [Description("WebSocket port of the client project [simulation].")]
            [Category("AppSettings|Common")]
            [ReadOnly(true)]
            public int WebSocketPort { get; set; }

            /// <summary>
            /// Web socket URI parameter.
            /// </summary>
            [DisplayName("Parameter of web socket uri")]
            [Description("WebSocket URI of the client project [target device].")]
            [Category("AppSettings|Common")]
            [ReadOnly(true)]
            public string WebSocketUriParameter { get; set; } = "";

            /// <summary>
            /// Runtime version of web visualization
            /// </summary>
            [DisplayName("Version of runtime")]
            [Description("Runtime version of the client project.")]
            [Category("AppSettings|Common")]
            [ReadOnly(true)]
            public string RuntimeVersion { get; set; } = "7.3";

            /// <summary>
            /// Project template version of web visualisation project.
            /// </summary>
            [DisplayName("Version of project template")]
            [Description("Version of the project template of the client project.")]
            [Category("AppSettings|Common")]
            [ReadOnly(true)]
            public string ProjectTemplateVersion { get; set; } = "1.3.0.0";

            /// <summary>
            /// Server project name
            /// </summary>
            [DisplayName("Name of server project")]
            [Description("Name of the server project.")]
            [Category("AppSettings|Common")]
            [ReadOnly(true)]
            public string ServerProjectName { get; set; } = "%ServerProjectName%";

            /// <summary>
            /// Page mode 
            /// </summary>
            [DisplayName("Page mode")]
            [Description("Defines if files of the client project are cached in the browser [Default = Cache]. Is automatically set to 'Cache' when saving!")]
            [Category("AppSettings|Common")]
            [ReadOnly(true)]
            public string PageMode { get; set; } = "Cache";

            /// <summary>
            /// Automatic login
            /// </summary>
            [DisplayName("Auto login")]
            [Description("If the automatic login is enabled, the following default user, password and user group must exist in the server project. Note: An automatic login does not comply with the general security guidelines!")]
            [Category("AppSettings|User Administration")]
            public bool AutoLogin { get; set; }

            /// <summary>
            /// Default user name for the automatic login.
            /// </summary>
            [DisplayName("Default user")]
            [Description("The default user must exist in the server project for the auto login to work [Default = empty]!")]
            [Category("AppSettings|User Administration")]
            public string DefaultUser { get; set; } = "";

            /// <summary>
            /// Default password for the automatic login.
            /// </summary>
            [DisplayName("Default password")]
            [Description("The default password must exist in the server project for the auto login to work  [Default = empty]!")]
            [Category("AppSettings|User Administration")]
            [DataType(DataType.Password)]
            public string DefaultPassword { get; set; } = "";

            /// <summary>
            /// Default user group for the automatic login.
            /// </summary>
            [DisplayName("Default user group")]
            [Description("The default user group must exist in the server project for the auto login to work [Default = empty]!")]
            [Category("AppSettings|User Administration")]
            public string DefaultUserGroup { get; set; } = "";

            /// <summary>
            /// Login view
            /// </summary>
            [DisplayName("Login view")]
            [Description("Defines the view that is displayed for logging in.")]
            [Category("AppSettings|UI")]
            [ReadOnly(true)]
            public string LoginView { get; set; } = "views/LogInView.html";

            /// <summary>
            /// Error view
            /// </summary>
            [DisplayName("Error view")]
            [Description("Defines the view that is displayed in case of errors.")]
            [Category("AppSettings|UI")]
            [ReadOnly(true)]
            public string ErrorView { get; set; } = "views/ErrorView.html";

            /// <summary>
            /// Is the session lock page.
            /// </summary>
            [DisplayName("Session Lock Page")]
            [Description("Defines the page [e.g. pages/LockPage.html] that is displayed in case of a session lock. If this page does not exist, the login page will be displayed [default shows the login view].")]
            [Category("AppSettings|UI")]
            [ReadOnly(false)]
            public string LockPage { get; set; } = "";

            /// <summary>
            /// Loading view
            /// </summary>
            [DisplayName("Loading view name")]
            [Description("Defines the view that is displayed a loading spinner.")]
            [Category("AppSettings|UI")]
            [ReadOnly(true)]
            public string LoadingViewName { get; set; } = "views/LoadingViewName.html";

            /// <summary>
            /// Loading page
            /// </summary>
            [DisplayName("Loading page name")]
            [Description("Defines the page that is displayed a loading spinner.")]
            [Category("AppSettings|UI")]
            [ReadOnly(true)]
            public string LoadingPageName { get; set; } = "pages/LoadingPageName.html";

            /// <summary>
            /// Main view.
            /// </summary>
            [DisplayName("Main view")]
            [Description("Defines the main view of the client project.")]
            [Category("AppSettings|UI")]
            [ReadOnly(true)]
            public string AppShell { get; set; } = "views/AppShell.html";

            /// <summary>
            /// Default icon font
            /// </summary>
            [DisplayName("Default icon font")]
            [Description("Defines the default icon font of the client project.")]
            [Category("AppSettings|UI")]
            [ReadOnly(true)]
            public string DefaultIconFont { get; set; } = "lanrovel-icons";

            /// <summary>
            /// Style family
            /// </summary>
            [DisplayName("Style family")]
            [Description("Defines the style family of the client project.")]
            [Category("AppSettings|UI")]
            [ReadOnly(true)]
            public string StyleFamily { get; set; } = "Lanrovel";

            /// <summary>
            /// Style family base
            /// </summary>
            [DisplayName("Style family base")]
            [Description("Defines the base of the style family of the client project [e.g. if the 'StyleFamily' is 'custom', the 'StyleFamilyBase' shows which style this style is based on.")]
            [Category("AppSettings|UI")]
            [ReadOnly(true)]
            public string StyleFamilyBase { get; set; } = "";

            /// <summary>
            /// Suspend communication enable for the saving energy
            /// </summary>
            [DisplayName("Suspend communication enabled")]
            [Description("Defines that communication is paused after the 'SuspendCommunicationDelay' is reached [default: false}.")]
            [Category("AppSettings|UI")]
            [ReadOnly(false)]
            public bool SuspendCommunicationEnabled { get; set; } = false;

            /// <summary>
            /// Suspend communication delay
            /// </summary>
            [DisplayName("Suspend communication delay")]
            [Description("Defines the time until communication is paused [default: 15s]. Requires that 'SuspendCommunicationEnable' is set!")]
            [Category("AppSettings|UI")]
            [ReadOnly(false)]
            public int SuspendCommunicationDelay { get; set; } = 15;

            /// <summary>
            /// Restart application after suspension
            /// </summary>
            [DisplayName("Restart after suspension")]
            [Description("defines whether the application restarts after it wakes up again [default: false].")]
            [Category("AppSettings|UI")]
            [ReadOnly(false)]
            public bool RestartAfterSuspension { get; set; } = false;

            /// <summary>
            /// Enable auto update of the user management
            /// </summary>
            [DisplayName("AutomaticUpdateUserManagement")]
            [Description("activate the automatic update of the user management.")]
            [Category("AppSettings|UI")]
            public bool AutomaticUpdateUserManagement { get; set; }

            /// <summary>
            /// Hidden list of theme entries that supplies the choices for DesignTimeTheme and
            /// RunTimeTheme. It has no initializer, so it stays null until something assigns it.
            /// </summary>
            [Browsable(false)]
            public List<string> Themes { get; set; }

            /// <summary>
            /// Hidden from the grid and, like Themes, null until it is assigned, because it has no
            /// initializer.
            /// </summary>
            [Browsable(false)]
            public List<string> Styles { get; set; }

            /// <summary>
            /// Starts as an empty list rather than null, so both language drop-downs can bind to it
            /// before any languages are loaded.
            /// </summary>
            [Browsable(false)]
            public List<string> Languages { get; set; } = new List<string>();

            /// <summary>
            /// The choices come from the property whose name is given as the string "Languages".
            /// Renaming that property without updating this string breaks the lookup.
            /// </summary>
            [DisplayName("Designtime language")]
            [Description("Defines the language of the project in the designer.")]
            [Category("AppSettings|Language")]
            [ItemsSourceProperty("Languages")]
            public string DesignTimeLanguage { get; set; } = "en-US";

            /// <summary>
            /// Uses the same Languages list as DesignTimeLanguage, so both language entries always
            /// offer identical choices.
            /// </summary>
            [DisplayName("Runtime language")]
            [Description("Defines the language of the project in the browser. Note: If you have changed it in the browser, this setting won't override it.")]
            [Category("AppSettings|Language")]
            [ItemsSourceProperty("Languages")]
            public string RunTimeLanguage { get; set; } = "en-US";

            /// <summary>
            /// The choices are read from Themes by name. The default is a file name,
            /// "lighttheme.json", so the entries in Themes are expected to use the same form for
            /// the default to match one of them.
            /// </summary>
            [DisplayName("Designtime theme")]
            [Description("Defines the visual appearance of the project in the designer.")]
            [Category("AppSettings|Theme")]
            [ItemsSourceProperty("Themes")]
            public string DesignTimeTheme { get; set; } = "lighttheme.json";

            /// <summary>
            /// Shares the Themes source with DesignTimeTheme and uses the same default file name.
            /// </summary>
            [DisplayName("Runtime theme")]
            [Description("Defines the visual appearance of the project in the browser. Note: If you have changed it in the browser, this setting won't override it.")]
            [Category("AppSettings|Theme")]
            [ItemsSourceProperty("Themes")]
            public string RunTimeTheme { get; set; } = "lighttheme.json";

            /// <summary>
            /// Automatic restart of the client application.
            /// </summary>
            [DisplayName("Auto restart on error")]
            [Description("Should your project automatically restart in case of an error?")]
            [Category("AppSettings|Delays")]
            public bool AutoRestartOnError { get; set; }

            /// <summary>
            /// Delay until the automatic restart.
            /// </summary>
            [DisplayName("Auto restart delay")]
            [Description("How many seconds should elapse until the automatic restart? [Default = 10s]")]
            [Category("AppSettings|Delays")]
            public int AutoRestartDelay { get; set; } = 10;

            /// <summary>
            /// Start delay of the project
            /// </summary>
            [DisplayName("Start delay")]
            [Description("How many seconds should elapse until the start of the project? [Default = 0s]")]
            [Category("AppSettings|Delays")]
            [AutoUpdateText]
            public int StartDelay { get; set; }

            /// <summary>
            /// Server project start timeout
            /// </summary>
            [DisplayName("Server Project Start Timeout")]
            [Description("How many seconds may elapse until the start of the server? [Default = 300s]")]
            [Category("AppSettings|Server")]
            [AutoUpdateText]
            public int ServerProjectStartTimeout { get; set; } = 300;

            /// <summary>
            /// Web sockethandler connection timeout
            /// </summary>
            [DisplayName("Server Connection Timeout")]
            [Description("How many seconds can pass before the connection monitoring between the web client and the project server reports an error? [Default = 180000ms]")]
            [Category("AppSettings|Server")]
            [AutoUpdateText]
            public int ConnectionTimeout { get; set; } = 180000;




            /// <summary>
            /// Debug
            /// </summary>
            [DisplayName("Debug")]
            [Description("Do you need more information inside the logfile to be able to debug your project?")]
            [Category("AppSettings|System")]
            [Browsable(false)]
            public bool Debug { get; set; }


            /// <summary>
            /// Debug
            /// </summary>
            [DisplayName("Debug log level")]
            [Description("What kind of information do you want to write to the logfile? [Off: 5, All: 1, Info: 2, Warning: 3, Error: 4]")]
            [Category("AppSettings|System")]
            [Required(AllowEmptyStrings = false, ErrorMessage = "A value is required.")]
            [Browsable(true)]
            public int DebugLogLevel { get; set; } = 3;




            /// <summary>
            /// System loader for the systems that need to load on startup [ Options: 'alarm', 'trend', 'logging', 'recipe']
            /// </summary>
            [DisplayName("SystemLoader")]
            [Description("Systems that are to be loaded on startup! [Default: 'Alarm' - Available Systems: 'Alarm', 'Trend', 'Logging', 'Recipe']")]
            [Category("AppSettings|System")]
            [Browsable(false)]
            public List<string> SystemLoader { get; set; } = new List<string>() { "Alarm" };

            /// <summary>
            /// Activate the alarm system in the client project!
            /// </summary>
            [DisplayName("Activate alarm system")]
            [Description("Activates the alarm system in the client project! Check that the corresponding part in the server project is also activated. [Default: 'true']")]
            [Category("AppSettings|System")]
            [Browsable(true)]
            public bool SystemLoaderAlarm { get; set; } = true;

            /// <summary>
            /// Activate the recipe system in the client project!
            /// </summary>
            [DisplayName("Activate recipe system")]
            [Description("Activates the recipe system in the client project! Check that the corresponding part in the server project is also activated. [Default: 'false']")]
            [Category("AppSettings|System")]
            [Browsable(true)]
            public bool SystemLoaderRecipe { get; set; } = false;

            /// <summary>
            /// Activate the trend system in the client project!
            /// </summary>
            [DisplayName("Activate trend system")]
            [Description("Activates the trend system in the client project! Check that the corresponding part in the server project is also activated. [Default: 'false']")]
            [Category("AppSettings|System")]
            [Browsable(true)]
            public bool SystemLoaderTrend { get; set; } = false;

            /// <summary>
            /// Activate the logging system in the client project!
            /// </summary>
            [DisplayName("Activate logging system")]
            [Description("Activates the logging system in the client project! Check that the corresponding part in the server project is also activated. [Default: 'false']")]
            [Category("AppSettings|System")]
            [Browsable(false)]
            public bool SystemLoaderLogging { get; set; } = false;

            #endregion

            #region IDataErrorInfo
            /// <summary>
            ///  Checks the values of the app-settings.
            /// </summary>
            [Browsable(false)]
            string IDataErrorInfo.this[string columnName]
            {
                // Validation binding calls this with a property name. It returns the first failing
                // rule's message for that property, or null when the property passes or is not
                // checked here.
                get
                {
                    // Clears the flag on every call, so a check on a valid property also wipes out
                    // a failure recorded by an earlier check on another property.
                    IsErrorExisting = false;

                    // Only four names have rules. Any other name, including null or an unknown
                    // string, skips the switch and gets null, which means "valid".
                    switch (columnName)
                    {
                        // Checks the style family.
                        case "StyleFamily":
                            // Null and the empty string both fail. A value made only of spaces,
                            // such as " ", passes.
                            if (string.IsNullOrEmpty(StyleFamily))
                            {
                                // The flag is set before returning so that callers reading
                                // IsErrorExisting see the failure together with the message.
                                IsErrorExisting = true;
                                // A non-null return is the error text that a binding shows for the
                                // StyleFamily entry.
                                return "The style family should be specified.";
                            }
                            // Reached when StyleFamily has text; it ends at the null return below.
                            break;

                        // Checks the start delay.
                        case "StartDelay":
                            // The accepted range is 0 to 100 inclusive. For example, 100 passes,
                            // while 101 returns the "too high" message.
                            if (StartDelay > 100)
                            {
                                // Marks the failure for this lookup only, because the next call
                                // resets the flag at the start.
                                IsErrorExisting = true;
                                return "The start delay is probably too high";
                            }
                            // The upper bound is checked first, but the two ranges cannot overlap,
                            // so the order does not change which message appears. For example, -1
                            // gets the "less than 0" message.
                            if (StartDelay < 0)
                            {
                                IsErrorExisting = true;
                                // Returns immediately, so the message for -1 is this one and no
                                // other text is built.
                                return "The start delay should not be less than 0.";
                            }
                            // Reached for any StartDelay from 0 to 100, which then counts as
                            // valid.
                            break;

                        // Checks the auto restart delay.
                        case "AutoRestartDelay":
                            // The accepted range is 0 to 300 seconds inclusive. For example, 300
                            // passes and 301 returns the "too high" message.
                            if (AutoRestartDelay > 300)
                            {
                                IsErrorExisting = true;
                                return "The auto restart delay is probably too high";
                            }
                            // A negative delay such as -5 returns the "less than 0" message
                            // instead.
                            if (AutoRestartDelay < 0)
                            {
                                IsErrorExisting = true;
                                return "The auto restart delay should not be less than 0.";
                            }
                            // Reached for any AutoRestartDelay from 0 to 300.
                            break;

                        // Checks the debug log level.
                        case "DebugLogLevel":
                            // The accepted range is 1 to 5, which matches the levels listed in the
                            // property's description (All 1 through Off 5). For example, 6 is
                            // rejected as too high.
                            if (DebugLogLevel > 5)
                            {
                                IsErrorExisting = true;
                                return "The debug log level is too high";
                            }
                            // Rejects 0 and any negative level, so 0 gets the "less than 1"
                            // message.
                            if (DebugLogLevel < 1)
                            {
                                IsErrorExisting = true;
                                return "The debug log level should not be less than 1.";
                            }
                            if (DebugLogLevel.GetType() != typeof(int))
                            {
                                IsErrorExisting = true;
                                return "The debug log level is not a number!";
                            }
                            // Reached for any DebugLogLevel from 1 to 5.
                            break;
                    }

                    // Null tells the binding that there is no error for this property.
                    return null;
                }
            }

            /// <summary>
            /// Object-level summary that reports the first failing message from a fixed subset of
            /// checks.
            /// </summary>
            [Browsable(false)]
            string IDataErrorInfo.Error
            {
                get
                {
                    // The indexer is implemented explicitly, so it can be reached only through an
                    // IDataErrorInfo reference, not directly on this.
                    IDataErrorInfo me = this;
                    // StyleFamily is checked first. When both checked properties are invalid, its
                    // message is the one returned.
                    string result = me["StyleFamily"];
                    if (result != null) return result;
                    // Only StyleFamily and StartDelay feed this summary. AutoRestartDelay and
                    // DebugLogLevel are not part of it.
                    result = me["StartDelay"];
                    if (result != null) return result;
                    // After a null result, IsErrorExisting is false, because the StartDelay lookup
                    // reset it and found no failure.
                    return null;
                }
            }

            /// <summary>
            /// Hidden from the grid. The indexer writes it on every call, so it describes only the
            /// property checked most recently.
            /// </summary>
            [Browsable(false)]
            public bool IsErrorExisting { get; set; }
            #endregion
        }
    }
}
