/*
 * Records user-administration events by handing each event's values to LogMethod of the
 * LoggingEventManager base: users, user groups and rights being added, deleted, logged on or off,
 * or changed. Every method carries attributes that give an event name and a message template with
 * @...@ placeholders in two languages, and it packs its own arguments into an object array in a
 * fixed order. Change events are split into three nested managers, each with its own logging
 * category under "UserAdministration". They are exposed as getter-only properties and initialized
 * from the outer manager's OnInitialized before that manager's own base initialization runs. A
 * small extension joins string sequences into one comma-separated text for rights lists.
 */
using System;
using System.Collections.Generic;
using RaldeRen.Runtime;
using RaldeRen.ProjectFileModel;

namespace RaldeRen.SystemLogging
{
    /// <summary>
    /// These class-level attributes give the event group its display name in both languages and the
    /// top-level logging category "UserAdministration". Each nested manager below extends that
    /// category with a second argument.
    /// </summary>
    [LocalizableName(1031, "Benutzerverwaltung")]
    [LocalizableName(1033, "User administration")]
    [LoggingCategory("UserAdministration")]
    public class UserAdministrationLoggingEventManager : LoggingEventManager
    {
        /// <summary>
        /// The template names name, className, deactivationTime and state, while the argument array
        /// also carries fullName in second place. The full array order is therefore name, fullName,
        /// className, deactivationTime, state.
        /// </summary>
        [LocalizableName(1031, "Benutzer hinzugefügt")]
        [LocalizableName(1033, "User added")]
        [LocalizableText(1031, "Neuer Benutzer - Name: @name@, Klasse: @className@, Deaktivierungszeit: @deactivationTime@, Status: @state@")]
        [LocalizableText(1033, "New user - name: @name@, class: @className@, deactivation time: @deactivationTime@, state: @state@")]
        public void UserAdded(string logMachineName, string logUserName, string name, string fullName, string className, DateTime deactivationTime, UserState state)
        {
            // LogMethod receives the logging user first and the logging machine second, the
            // reverse of this method's parameter order, and every call in this file keeps that
            // order. The state enum is turned into its member name with ToString, while the
            // DateTime is passed as a boxed value.
            LogMethod(logUserName, logMachineName, new object[] {name, fullName, className, deactivationTime, state.ToString()});
        }

        [LocalizableName(1031, "Benutzer gelöscht")]
        [LocalizableName(1033, "User deleted")]
        [LocalizableText(1031, "Benutzer gelöscht - Name: @name@")]
        [LocalizableText(1033, "User deleted - name: @name@")]
        public void UserDeleted(string logMachineName, string logUserName, string name, string fullName)
        {
            LogMethod(logUserName, logMachineName, new object[] { name, fullName });
        }

        [LocalizableName(1031, "Benutzer angemeldet")]
        [LocalizableName(1033, "User logged on")]
        [LocalizableText(1031, "Benutzer eingeloggt - Name: @name@, Rechner: @machine@, Rechte: @rights@")]
        [LocalizableText(1033, "User logged in - name: @name@, machine: @machine@, rights: @rights@")]
        public void UserLoggedOn(string logMachineName, string logUserName, string name, string fullName, string machine, IEnumerable<string> rights)
        {
            // rights goes through ToText, so a sequence such as ["Read", "Write"] is logged as the
            // single text "Read, Write". A null or empty sequence is logged as an empty string;
            // ToText is an extension method, so a null rights argument does not throw here.
            LogMethod(logUserName, logMachineName, new object[] { name, fullName, machine, rights.ToText() });
        }

        [LocalizableName(1031, "Benutzer angemeldet")]
        [LocalizableName(1033, "User logged on")]
        [LocalizableText(1031, "Benutzer eingeloggt - Name: @name@, Rechner: @machine@, Level: @level@")]
        [LocalizableText(1033, "User logged in - name: @name@, machine: @machine@, level: @level@")]
        public void UserLoggedOnWithLevel(string logMachineName, string logUserName, string name, string fullName, string machine, int level)
        {
            LogMethod(logUserName, logMachineName, new object[] { name, fullName, machine, level });
        }

        /// <summary>
        /// No user name or full name is passed here, only the machine and the automatic flag. The
        /// bool goes into the array boxed, as is.
        /// </summary>
        [LocalizableName(1031, "Benutzer abgemeldet")]
        [LocalizableName(1033, "User logged off")]
        [LocalizableText(1031, "Benutzer abgemeldet - Rechner: @machine@, automatisch: @automatic@")]
        [LocalizableText(1033, "User logged off - machine: @machine@, automatic: @automatic@")]
        public void UserLoggedOff(string logMachineName, string logUserName, string machine, bool automatic)
        {
            LogMethod(logUserName, logMachineName, new object[] { machine, automatic });
        }

        /// <summary>
        /// The rights are logged as one joined text produced by ToText, in the same way as in
        /// UserLoggedOn.
        /// </summary>
        [LocalizableName(1031, "Benutzergruppe hinzugefügt")]
        [LocalizableName(1033, "User group added")]
        [LocalizableText(1031, "Neue Benutzerklasse - Name: @name@, Rechte: @rights@")]
        [LocalizableText(1033, "New userclass - name: @name@, rights: @rights@")]
        public void UserGroupAdded(string logMachineName, string logUserName, string name, IEnumerable<string> rights)
        {
            LogMethod(logUserName, logMachineName, new object[] { name, rights.ToText() });
        }

        /// <summary>
        /// This method shares its event name with UserGroupAdded but logs an int level in place of
        /// the rights text, with the array order name, level.
        /// </summary>
        [LocalizableName(1031, "Benutzergruppe hinzugefügt")]
        [LocalizableName(1033, "User group added")]
        [LocalizableText(1031, "Neue Benutzerklasse - Name: @name@, Level: @level@")]
        [LocalizableText(1033, "New userclass - name: @name@, level: @level@")]
        public void UserGroupAddedWithLevel(string logMachineName, string logUserName, string name, int level)
        {
            LogMethod(logUserName, logMachineName, new object[] { name, level });
        }

        /// <summary>
        /// Each of these single-name events passes an array holding only the name.
        /// </summary>
        [LocalizableName(1031, "Benutzergruppe gelöscht")]
        [LocalizableName(1033, "User group deleted")]
        [LocalizableText(1031, "Benutzerklasse gelöscht - Name: @name@")]
        [LocalizableText(1033, "Userclass deleted - name: @name@")]
        public void UserGroupDeleted(string logMachineName, string logUserName, string name)
        {
            LogMethod(logUserName, logMachineName, new object[] { name });
        }

        [LocalizableName(1031, "Recht hinzugefügt")]
        [LocalizableName(1033, "Right added")]
        [LocalizableText(1031, "Neue Rechteklasse - Name: @name@")]
        [LocalizableText(1033, "New rightsclass - name: @name@")]
        public void RightAdded(string logMachineName, string logUserName, string name)
        {
            LogMethod(logUserName, logMachineName, new object[] { name });
        }

        [LocalizableName(1031, "Recht gelöscht")]
        [LocalizableName(1033, "Right deleted")]
        [LocalizableText(1031, "Rechteklasse gelöscht - Name: @name@")]
        [LocalizableText(1033, "Rightsclass deleted - name: @name@")]
        public void RightDeleted(string logMachineName, string logUserName, string name)
        {
            LogMethod(logUserName, logMachineName, new object[] { name });
        }

        #region user group changed
        /// <summary>
        /// This nested manager handles changes to an existing user group, and its LoggingCategory
        /// adds "UserGroupChanged" below "UserAdministration". It is a separate LoggingEventManager
        /// instance, held by the UserGroupChanged property and initialized in OnInitialized.
        /// </summary>
        [LocalizableName(1031, "Benutzergruppenänderung")]
        [LocalizableName(1033, "User group change")]
        [LoggingCategory("UserAdministration", "UserGroupChanged")]
        public class UserGroupChangedLoggingEventManager : LoggingEventManager
        {
            [LocalizableName(1031, "Rechte geändert")]
            [LocalizableName(1033, "Rights changed")]
            [LocalizableText(1031, "Rechte geändert - Benutzergruppe: @name@, Rechte: @rights@")]
            [LocalizableText(1033, "userclass changed - User group: @name@, rights: @rights@")]
            public void RightsChanged(string logMachineName, string logUserName, string name, IEnumerable<string> prevoiusRights, IEnumerable<string> rights)
            {
                // Both sequences are joined by ToText before logging. For example, a previous
                // value of ["A"] and a new value of ["A", "B"] go into the array as "A" and "A,
                // B", after the group name.
                LogMethod(logUserName, logMachineName, new object[] { name, prevoiusRights.ToText(), rights.ToText() });
            }

            [LocalizableName(1031, "Level geändert")]
            [LocalizableName(1033, "Level changed")]
            [LocalizableText(1031, "Benutzergruppe geändert - Name: @name@, Level: @level@")]
            [LocalizableText(1033, "User group changed - name: @name@, level: @level@")]
            public void LevelChanged(string logMachineName, string logUserName, string name, int previousLevel, int level)
            {
                // Unlike the templates, the array always holds the old value as well as the new
                // one, in the order name, previous, current. The change methods below follow the
                // same layout.
                LogMethod(logUserName, logMachineName, new object[] { name, previousLevel, level });
            }

            [LocalizableName(1031, "Auto LogOff Zeit geändert")]
            [LocalizableName(1033, "Auto log off time changed")]
            [LocalizableText(1031, "Benutzergruppe geändert - Name: @name@, AutoLogOff Zeit: @level@")]
            [LocalizableText(1033, "User group changed - name: @name@, AutoLogOffTime: @level@")]
            public void AutoLogOffTimeChanged(string logMachineName, string logUserName, string name, int previousValue, int currentValue)
            {
                // The old and new auto log-off times are passed as plain ints, with no unit
                // attached in this code.
                LogMethod(logUserName, logMachineName, new object[] { name, previousValue, currentValue });
            }

            [LocalizableName(1031, "Löschrecht geändert")]
            [LocalizableName(1033, "Permit delete changed")]
            [LocalizableText(1031, "Benutzerklasse geändert - Name: @name@, Löschrecht: @currentValue@")]
            [LocalizableText(1033, "userclass changed - name: @name@, Permit delete: @currentValue@")]
            public void PermitDeleteChanged(string logMachineName, string logUserName, string name, bool previousValue,bool currentValue)
            {
                // Both flags are boxed as bools, and the template shows only the current one.
                LogMethod(logUserName, logMachineName, new object[] { name, previousValue, currentValue });
            }

            /// <summary>
            /// The German template comes from a constant in
            /// Texts.System.UserAdministration2.UserGroupChanged rather than from a literal. The
            /// argument array keeps the usual name, previousValue, currentValue layout.
            /// </summary>
            [LocalizableName(1031, "Level geändert")]
            [LocalizableName(1033, "InvalidateAfterFailedLogOnsChanged")]
            [LocalizableText(1031, Texts.System.UserAdministration2.UserGroupChanged.InvalidateAfterFailedLogOns)]
            [LocalizableText(1033, "userclass changed - name: @name@, level: @currentValue@")]
            public void InvalidateAfterFailedLogOnsChanged(string logMachineName, string logUserName, string name, int previousValue, int currentValue)
            {
                LogMethod(logUserName, logMachineName, new object[] { name, previousValue, currentValue });
            }

            [LocalizableName(1031, "Level geändert")]
            [LocalizableName(1033, "Renew password changed")]
            [LocalizableText(1031, "Benutzerklasse geändert - Name: @name@, Level: @currentValue@")]
            [LocalizableText(1033, "userclass changed - name: @name@, level: @currentValue@")]
            public void RenewPasswordChanged(string logMachineName, string logUserName, string name, int previousValue, int currentValue)
            {
                LogMethod(logUserName, logMachineName, new object[] { name, previousValue, currentValue });
            }

            /// <summary>
            /// The same method name appears in the user and right change managers. Callers pick
            /// between them through the property that holds the enclosing instance, and each logs
            /// under its own category.
            /// </summary>
            [LocalizableName(1031, "Kommentar geändert")]
            [LocalizableName(1033, "Comment changed")]
            [LocalizableText(1031, "Kommentar geändert - Name: @name@, Kommentar: @currentValue@")]
            [LocalizableText(1033, "Comment changed - name: @name@, comment: @currentValue@")]
            public void CommentChanged(string logMachineName, string logUserName, string name, string previousValue, string currentValue)
            {
                LogMethod(logUserName, logMachineName, new object[] { name, previousValue, currentValue });
            }
        }
        #endregion

        #region user changed
        /// <summary>
        /// This nested manager handles changes to a single user, under the category "UserChanged".
        /// It is reached through the UserChanged property of the outer manager.
        /// </summary>
        [LocalizableName(1031, "Benutzeränderung")]
        [LocalizableName(1033, "User change")]
        [LoggingCategory("UserAdministration", "UserChanged")]
        public class UserChangedLoggingEventManager : LoggingEventManager
        {
            [LocalizableName(1031, "Benutzergruppe geändert")]
            [LocalizableName(1033, "Users group changed")]
            [LocalizableText(1031, "Benutzergruppe geändert - Benutzer: @name@, alt: @previous@, neu @current@")]
            [LocalizableText(1033, "User group changed - user: @name@, old: @previous@, new @current@")]
            public void GroupChanged(string logMachineName, string logUserName, string name, string fullName, string previous, string current)
            {
                // previous and current are group names passed as strings, giving the array order
                // name, fullName, previous, current.
                LogMethod(logUserName, logMachineName, new object[] { name, fullName, previous, current });
            }

            [LocalizableName(1031, "Voller Name geändert")]
            [LocalizableName(1033, "Full name changed")]
            [LocalizableText(1031, "Voller Benutzername geändert - Benutzer: @name@")]
            [LocalizableText(1033, "Full user name changed - user: @name@")]
            public void FullNameChanged(string logMachineName, string logUserName, string name, string previous, string current)
            {
                // The templates for this method and CommentChanged show only @name@, while the old
                // and new strings are still passed in the array after the name.
                LogMethod(logUserName, logMachineName, new object[] { name, previous, current });
            }

            [LocalizableName(1031, "Kommentar geändert")]
            [LocalizableName(1033, "Comment changed")]
            [LocalizableText(1031, "Bnutzerkommentar geändert - Benutzer: @name@")]
            [LocalizableText(1033, "Users comment changed - user: @name@")]
            public void CommentChanged(string logMachineName, string logUserName, string name, string previous, string current)
            {
                LogMethod(logUserName, logMachineName, new object[] { name, previous, current });
            }

            [LocalizableName(1031, "Deaktivierungszeit geändert")]
            [LocalizableName(1033, "Deactivation time changed")]
            [LocalizableText(1031, "Benutzerdeaktivierungszeit geändert - Benutzer: @name@, neu: @current@")]
            [LocalizableText(1033, "Users deactivation time changed - user: @name@, new: @current@")]
            public void DeactivationTimeChanged(string logMachineName, string logUserName, string name, string fullName, DateTime previous, DateTime current)
            {
                // Both DateTimes are passed boxed, after the name and the full name.
                LogMethod(logUserName, logMachineName, new object[] { name, fullName, previous, current });
            }

            [LocalizableName(1031, "Benutzerstatus geändert")]
            [LocalizableName(1033, "User state changed")]
            [LocalizableText(1031, "Status geändert - Benutzer: @name@, alt: @previous@, neu: @current@")]
            [LocalizableText(1033, "State changed - user: @name@, old: @previous@, new: @current@")]
            public void StateChanged(string logMachineName, string logUserName, string name, string fullName, UserState previous, UserState current)
            {
                // As in UserAdded, both enum values are converted to their member names with
                // ToString before logging.
                LogMethod(logUserName, logMachineName, new object[] { name, fullName, previous.ToString(), current.ToString() });
            }

            [LocalizableName(1031, "Benutzerstatus geändert")]
            [LocalizableName(1033, "User state changed")]
            [LocalizableText(1031, "Maschinencode geändert - Benutzer: @name@")]
            [LocalizableText(1033, "Machine code changed - user: @name@")]
            public void MachineCodeChanged(string logMachineName, string logUserName, string name, string fullName)
            {
                // Only the identifying name and full name are passed; no machine-code values are
                // included in the array.
                LogMethod(logUserName, logMachineName, new object[] { name, fullName });
            }

            [LocalizableName(1031, "Passwort geändert")]
            [LocalizableName(1033, "Password changed")]
            [LocalizableText(1031, "Passwort geändert, Benutzer: @name@")]
            [LocalizableText(1033, "Password changed - user: @name@")]
            public void PasswordChanged(string logMachineName, string logUserName, string name, string fullName)
            {
                // Only the name and the full name are logged; no password values are passed.
                LogMethod(logUserName, logMachineName, new object[] { name, fullName });
            }

            [LocalizableName(1031, "ActiveTimeSpan geändert")]
            [LocalizableName(1033, "ActiveTimeSpanChanged")]
            [LocalizableText(1031, "ActiveTimeSpan geändert - Benutzer: @name@, alt: @previous@, neu: @current@")]
            [LocalizableText(1033, "ActiveTimeSpan changed - user: @name@, old: @previous@, new: @current@")]
            public void ActiveTimeSpanChanged(string logMachineName, string logUserName, string name, string fullName, TimeSpan previous, TimeSpan current)
            {
                // Both TimeSpans are boxed into the array unchanged.
                LogMethod(logUserName, logMachineName, new object[] { name, fullName, previous, current});
            }

            [LocalizableName(1031, "Deaktivierungs Modus geändert")]
            [LocalizableName(1033, "DeactivationModeChanged")]
            [LocalizableText(1031, "Deaktivierungs Modus geändert - Benutzer: @name@, alt: @previous@, neu: @current@")]
            [LocalizableText(1033, "DeactivationMode changed - user: @name@, old: @previous@, new: @current@")]
            public void DeactivationModeChanged(string logMachineName, string logUserName, string name, string fullName, UserDeactivationMode previous, UserDeactivationMode current)
            {
                // Like StateChanged, this converts both UserDeactivationMode values to their names
                // with ToString.
                LogMethod(logUserName, logMachineName, new object[] { name, fullName, previous.ToString(), current.ToString() });
            }
        }
        #endregion

        #region right changed
        /// <summary>
        /// This nested manager handles changes to rights, under the category "RightChanged". It is
        /// reached through the RightChanged property.
        /// </summary>
        [LocalizableName(1031, "Rechteänderung")]
        [LocalizableName(1033, "Right change")]
        [LoggingCategory("UserAdministration", "RightChanged")]
        public class RightChangedLoggingEventManager : LoggingEventManager
        {
            [LocalizableName(1031, "Recht Kommentar geändert")]
            [LocalizableName(1033, "Right comment changed")]
            [LocalizableText(1031, "Right geändert - Name: @name@, Kommentar: @currentValue@")]
            [LocalizableText(1033, "Right changed - name: @name@, comment: @currentValue@")]
            public void CommentChanged(string logMachineName, string logUserName, string name, string previousValue, string currentValue)
            {
                LogMethod(logUserName, logMachineName, new object[] { name, previousValue, currentValue });
            }

            [LocalizableName(1031, "Recht aktivierung geändert")]
            [LocalizableName(1033, "Right enabled changed")]
            [LocalizableText(1031, "Recht geändert - Name: @name@, aktiviert: @currentValue@")]
            [LocalizableText(1033, "Right changed - name: @name@, enabled: @currentValue@")]
            public void RightEnableChanged(string logMachineName, string logUserName, string name, bool previousValue, bool currentValue)
            {
                // Both the old and the new enabled flags are logged as boxed bools after the
                // right's name.
                LogMethod(logUserName, logMachineName, new object[] { name, previousValue, currentValue });
            }
        }
        #endregion

        /// <summary>
        /// Each nested manager is created once, together with the outer instance, by these
        /// getter-only initializers. Callers therefore always reach the same instance, for example
        /// through UserChanged.StateChanged(...). The nested managers receive their services only
        /// through the Init calls in OnInitialized.
        /// </summary>
        public UserChangedLoggingEventManager UserChanged { get; } = new UserChangedLoggingEventManager();
        public UserGroupChangedLoggingEventManager UserGroupChanged { get; } = new UserGroupChangedLoggingEventManager();
        public RightChangedLoggingEventManager RightChanged { get; } = new RightChangedLoggingEventManager();

        /// <summary>
        /// OnInitialized is called with the outer manager's trace module name, project file,
        /// localization service and logging server. It forwards the same four values to each nested
        /// manager's Init, so all four managers share one project file, localization service and
        /// server.
        /// </summary>
        protected override void OnInitialized(string traceModuleName, ProjectFile projectFile, ILocalizationValuesService localizationService, ISystemLoggingServer loggingServer)
        {
            UserGroupChanged.Init(traceModuleName, projectFile, localizationService, loggingServer);
            UserChanged.Init(traceModuleName, projectFile, localizationService, loggingServer);
            RightChanged.Init(traceModuleName, projectFile, localizationService, loggingServer);

            // The base initialization runs last, after all three nested managers have been given
            // their Init call.
            base.OnInitialized(traceModuleName, projectFile, localizationService, loggingServer);
        }
    }

    /// <summary>
    /// This class holds the joining helper used for rights lists above; with no access modifier it
    /// is internal to the assembly.
    /// </summary>
    static class EnumerableStringExtensions
    {
        /// <summary>
        /// ToText returns its result typed as Object, and its callers only ever place that result
        /// into the object arrays passed to LogMethod.
        /// </summary>
        internal static Object ToText(this IEnumerable<string> strings)
        {
            // A null sequence yields an empty string rather than an exception, which lets callers
            // pass null rights lists.
            if (strings == null)
            {
                return string.Empty;
            }

            // The sequence is enumerated exactly once through one enumerator, which the using
            // block disposes. A lazily produced sequence is therefore not evaluated twice.
            using (var e = strings.GetEnumerator())
            {
                // An empty sequence also yields an empty string, so null and empty input log the
                // same way.
                if (!e.MoveNext())
                {
                    return string.Empty;
                }

                var current = e.Current;
                // A one-element sequence returns that element unchanged, without a separator; for
                // example, ["Admin"] becomes "Admin".
                if (!e.MoveNext())
                {
                    return current;
                }

                // Each further element is appended after ", ". For ["A", "B", "C"], current
                // becomes "A", then "A, B", then "A, B, C". A null element concatenates as empty
                // text, so ["A", null] yields "A, ".
                do
                {
                    current += ", " + e.Current;
                }
                while (e.MoveNext());

                return current;
            }
        }
    }
}
