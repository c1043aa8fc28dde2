using System.Text;

namespace RaldeRen.ProjectFileModel
{
    /// <summary>
    ///     Definiert Konstanten für die internen Bezeichner der zustandsbezogenen Texte von
    ///     <see cref="LocalizableNameAndTextDefinitionOfVariableTypeBase">Alarmtypen</see>.
    /// </summary>
    public static class LocalizableKeyConstants
    {
        #region Konstanten für vordefinierte Lokalisierungsbezeichner der Systemobjekte

        /// <summary>
        ///     Definiert den Bezeichner des Systemstammes zur Referenzierung von Variablen direkt im 'Programm'.
        /// </summary>
        public const string SystemPraefixVariable = "@ItemSystem";

        /// <summary>
        ///     Definiert den Bezeichner des Systemstammes zur Referenzierung von Alarmen direkt im 'Programm'.
        /// </summary>
        public const string SystemPraefixAlarm = "@AlarmSystem";

        /// <summary>
        ///     Definiert den Bezeichner des Systemstammes zur Referenzierung von Benutzerkonten direkt im 'Programm'.
        /// </summary>
        public const string SystemPraefixUserManager = "@UserSystem";

        /// <summary>
        ///     Definiert den Bezeichner des Systemstammes zur Referenzierung von Archiven und Trends direkt im
        ///     'Programm'.
        /// </summary>
        /// <seealso cref="RaldeRen.Trend.TrendSystem.LocalizableKeyPraefixForTrends" />
        /// <seealso cref="RaldeRen.Trend.TrendSystem.LocalizableKeyPraefixForArchives" />
        public const string SystemPraefixTrend = "@TrendSystem";

        /// <summary>
        ///     Definiert den Bezeichner des Systemstammes zur Referenzierung von Rezepten direkt im 'Programm'.
        /// </summary>
        public const string SystemPraefixRecipe = "@RecipeSystem";

        /// <summary>
        ///     Definiert den Bezeichner des Systemstammes zur Referenzierung von Zugriffsereignissen direkt 
        ///     im 'Programm'.
        /// </summary>
        public const string SystemPraefixLogging = "@LoggingSystem";

        /// <summary>
        ///     Definiert den Bezeichner des Systemstammes zur Referenzierung von Sprach-Bezeichnern direkt im
        ///     'Programm'.
        /// </summary>
        public const string SystemPraefixLanguage = "@LanguageSystem";

        /// <summary>
        ///     Definiert den Bezeichner des Systemstammes zur Referenzierung von Projektierungsdaten direkt im 'Programm'.
        /// </summary>
        public const string SystemPraefixProject = "@ProjectSystem";
        #endregion

        #region Konstanten für vordefinierte Lokalisierungsbezeichner der Stammobjekte

        /// <summary>
        ///     Definiert den Bezeichner des Systemstammes für <see cref="R:ItemSystem.Variables">Variablen</see> 
        ///     und deren <see cref="R:ItemSystem.LocalizableKeyPraefixForStructureMembers">Strukturmember</see>.
        /// </summary>
        public const string RootPraefixVariable = "@ItemSystem.Variables.";

        /// <summary>
        ///     Definiert den Bezeichner des Systemstammes für Variablenstrukturen.
        /// </summary>
        public const string RootPraefixStructureMember = "@ItemSystem.Structures.";

        /// <summary>
        ///     Definiert den Bezeichner des Systemstammes für <see cref="AlarmSystem.Alarms">Alarme</see>.
        /// </summary>
        public const string RootPraefixAlarm = "@AlarmSystem.Alarms.";

        /// <summary>
        ///     Definiert den Bezeichner des Systemstammes für <see cref="AlarmSystem.Groups">Alarmgruppen</see>.
        /// </summary>
        public const string RootPraefixAlarmGroup = "@AlarmSystem.Groups.";

        /// <summary>
        ///     Definiert den Bezeichner des Systemstammes für <see cref="AlarmSystem.Classes">Alarmklassen</see>.
        /// </summary>
        public const string RootPraefixAlarmClass = "@AlarmSystem.Classes.";

        /// <summary>
        ///     Definiert den Bezeichner des Systemstammes für
        ///     <see cref="R:AlarmSystem.BitBlockTypes">Bitblock-Alarmtypen</see>.
        /// </summary>
        public const string RootPraefixBitBlockAlarmType = "@AlarmSystem.BitBlockTypes.";

        /// <summary>
        ///     Definiert den Bezeichner des Systemstammes für <see cref="R:AlarmSystem.ValueTypes">Wertealarmtypen</see>.
        /// </summary>
        public const string RootPraefixValueAlarmType = "@AlarmSystem.ValueTypes.";

        /// <summary>
        ///     Definiert den Bezeichner des Systemstammes für <see cref="R:TrendSystem.Archives">Archive</see>.
        /// </summary>
        public const string RootPraefixArchive = "@TrendSystem.Archives.";

        /// <summary>
        ///     Definiert den Bezeichner des Systemstammes für <see cref="R:TrendSystem.Trends">Trends</see>.
        /// </summary>
        public const string RootPraefixTrend = "@TrendSystem.Trends.";

        /// <summary>
        ///     Definiert den Bezeichner des Systemstammes für <see cref="R:LoggingSystem.Events">Ereignisse</see>.
        /// </summary>
        public const string RootPraefixEvent = "@LoggingSystem.Events.";

        /// <summary>
        ///     Definiert den Bezeichner des Systemstammes für <see cref="R:LoggingSystem.Categories">Ereigniskategorien</see>.
        /// </summary>
        public const string RootPraefixCategory = "@LoggingSystem.Categories.";

        /// <summary>
        ///     Definiert den Bezeichner des Systemstammes für <see cref="R:UserSystem.Groups">Gruppen</see>.
        /// </summary>
        public const string RootPraefixUserGroup = "@UserSystem.Groups.";

        /// <summary>
        ///     Definiert den Bezeichner des Systemstammes für <see cref="R:UserSystem.Users">Benutzern</see>.
        /// </summary>
        public const string RootPraefixUser = "@UserSystem.Users.";

        /// <summary>
        ///     Definiert den Bezeichner des Systemstammes für <see cref="R:UserSystem.Rights">Rechten</see>.
        /// </summary>
        public const string RootPraefixRight = "@UserSystem.Rights.";

        /// <summary>
        ///     Definiert den Bezeichner des Systemstammes für <see cref="R:RecipeSystem.Recipes">Rezepte</see>.
        /// </summary>
        public const string RootPraefixRecipe = "@RecipeSystem.Recipes.";

        /// <summary>
        ///     Definiert den Bezeichner des Systemstammes für Teile aus <see cref="R:RecipeSystem.Recipes">Rezepten</see>.
        /// </summary>
        public const string RootPraefixRecipeMember = "@RecipeSystem.Members.";

        /// <summary>
        ///     Definiert den Bezeichner des Systemstammes für
        ///     <see cref="R:LanguageSystem.LanguageKeyPraefix">Sprache</see>s.
        /// </summary>
        public const string RootPraefixLanguage = "@LanguageSystem.Languages.";

        /// <summary>
        ///     Definiert den Bezeichner des Systemstammes für <see cref="RaldeRen.Components.TimeComponent.Structures.LocalizableTextKeyPraefixForTextStructure">Texte der Komponente Zeit</see>.
        /// </summary>
        public const string PraefixTextDefinition = "";

        /// <summary>
        /// Definiert den Bezeichner des Systemstammes für angehängte Parameter.
        /// </summary>
        public const string PraefixAttachedParameter = ".Parameters.";

        /// <summary>
        ///     Definiert den Bezeichner des Systemstammes für die Komponente Zeit.
        /// </summary>
        public const string RootPraefixTime = "@Components.Time.";

        /// <summary>
        ///     Definiert den Bezeichner des Systemstammes für die Datumsformate.
        /// </summary>
        public const string RootPraefixDateFormat = "@Components.Time.DateFormats.";

        /// <summary>
        ///     Definiert den Bezeichner des Systemstammes für die Zeitformate.
        /// </summary>
        public const string RootPraefixTimeFormat = "@Components.Time.TimeFormats.";

        /// <summary>
        ///     Definiert den Bezeichner des Systemstammes für die Monatsnamen.
        /// </summary>
        public const string RootPraefixMonthName = "@Components.Time.MonthName.";

        /// <summary>
        ///     Definiert den Bezeichner des Systemstammes für die Abkürzung für die Monatsnamen.
        /// </summary>
        public const string RootPraefixShortMonthName = "@Components.Time.ShortMonthName.";

        /// <summary>
        ///     Definiert den Bezeichner des Systemstammes für die Abkürzung für die Wochentage.
        /// </summary>
        public const string RootPraefixShortWeekdayName = "@Components.Time.ShortWeekdayName.";

        /// <summary>
        ///     Definiert den Bezeichner des Systemstammes für die Wochentage.
        /// </summary>
        public const string RootPraefixWeekdayName = "@Components.Time.WeekdayName.";

        /// <summary>
        ///     Definiert den Bezeichner des Systemstammes für den Anwendung-Selektor.
        /// </summary>
        public const string RootPraefixApplication = "@Application.";

        /// <summary>
        ///     Definiert den Bezeichner des Systemstammes für den Selektor der Komponenten.
        /// </summary>
        public const string RootPraefixComponent = "@Components.";

        /// <summary>
        ///     Definiert den Bezeichner des Systemstammes für den Selektor der Dialoge.
        /// </summary>
        public const string RootPraefixDialog = "@Dialogs.";

        /// <summary>
        /// Definiert den Bezeichner des Systemstammes für den Selektor der Variablen.
        /// </summary>
        public const string PraefixVariableSystem = "@ItemSystem.";

        /// <summary>
        /// Definiert den Bezeichner des Systemstammes für den Selektor der Alarme.
        /// </summary>
        public const string PraefixAlarmSystem = "@AlarmSystem.";

        /// <summary>
        /// Definiert den Bezeichner des Systemstammes für den Selektor der Userverwaltung.
        /// </summary>
        public const string PraefixUserManagerSystem = "@UserSystem.";

        /// <summary>
        /// Definiert den Bezeichner des Systemstammes für den Selektor der Trendserver.
        /// </summary>
        public const string PraefixTrendSystem = "@TrendSystem.";

        /// <summary>
        /// Definiert den Bezeichner des Systemstammes für den Selektor der Rezeptverwaltung.
        /// </summary>
        public const string PraefixRecipeSystem = "@RecipeSystem.";

        /// <summary>
        /// Definiert den Bezeichner des Systemstammes für den Selektor der Ereigenisverwaltung.
        /// </summary>
        public const string PraefixLoggingSystem = "@LoggingSystem.";

        /// <summary>
        /// Definiert den Bezeichner des Systemstammes für den Selektor der Sprachkomponente.
        /// </summary>
        public const string PraefixLanguageSystem = "@LanguageSystem.";

        /// <summary>
        /// Definiert den Bezeichner des Systemstammes für den Selektor der Servereinstellungen.
        /// </summary>
        public const string PraefixServerProjectConfig = "@ProjectSystem.ServerProjectConfig.";
        #endregion

        #region Konstanten für vordefinierte Lokalisierungs-Bezeichneranhänge

        #region Alarmklasse

        /// <summary>
        ///     Definiert den Bezeichneranhang für die Eigenschaft <see cref="P:LocalizableName" />. 
        ///     Dieser Bezeichneranhang ist definiert durch Alarmklasse.LocalizedName <c>.Active</c>.
        /// </summary>
        public const string AppendixAlarmClassLocalizedActiveName = ".Active";

        /// <summary>
        ///     Definiert den Bezeichneranhang für die Eigenschaft <see cref="P:LocalizableName" />. 
        ///     Dieser Bezeichneranhang ist definiert durch Alarmklasse.LocalizedName <c>.ActiveAcknowledged</c>.
        /// </summary>
        public const string AppendixAlarmClassLocalizedActiveAcknowledgeName = ".ActiveAcknowledged";

        /// <summary>
        ///     Definiert den Bezeichneranhang für die Eigenschaft <see cref="P:LocalizableName" />. 
        ///     Dieser Bezeichneranhang ist definiert durch Alarmklasse.LocalizedName <c>.Inactive</c>.
        /// </summary>
        public const string AppendixAlarmClassLocalizedInactiveName = ".Inactive";

        /// <summary>
        ///     Definiert den Bezeichneranhang für die Eigenschaft <see cref="P:LocalizableName" />. 
        ///     Dieser Bezeichneranhang ist definiert durch Alarmklasse.LocalizedName <c>.AcknowledgedInactive</c>.
        /// </summary>
        public const string AppendixAlarmClassLocalizedAcknowledgedInactiveName = ".AcknowledgedInactive";

        /// <summary>
        ///     Definiert den Bezeichneranhang für die Eigenschaft <see cref="P:LocalizableName" />. 
        ///     Dieser Bezeichneranhang ist definiert durch Alarmklasse.LocalizedName <c>.Cleared</c>.
        /// </summary>
        public const string AppendixAlarmClassLocalizedClearedName = ".Cleared";
        #endregion

        #region LocalizableName/LocalizableText

        /// <summary>
        ///     Definiert den Bezeichneranhang für die Eigenschaft <see cref="P:LocalizableName" />. 
        ///     Dieser Bezeichneranhang ist definiert durch Namenstabelle.
        /// </summary>
        public const string SuffixLocalizedName = "";

        /// <summary>
        ///     Definiert den Bezeichneranhang für die Eigenschaft <see cref="P:LocalizableText" />. 
        ///     Dieser Bezeichneranhang ist definiert durch die Beschriftung der Eigenschaft (Schalter <c>Text</c> des Umbenennungsdialogs).
        /// </summary>
        public const string SuffixLocalizedText = "Text";
        #endregion
        #endregion

        #region Konstanten für vordefinierte Lokalisierungs-Textpraefixe
        /// <summary>
        ///     Definiert den Textpraefix für eine Anwendungsübergreifende Schlüsselkonstante. Dieses Wort wird benutzt, um der Projektierung eine Anwendungsübergreifende Schlüsselkonstante mitzuteilen.
        /// </summary>
        public const string TextPraefixApplication = "Application.";
        #endregion Konstanten für vordefinierte Lokalisierungs-Textpraefixe

        #region Methoden

        /// <summary>
        ///     Erzeugt den Namensbezeichner für einen lokalisierten Alarmtext.
        /// </summary>
        /// <param name="groupFullName"> der Name der Alarmgruppe in der der Alarm enthalten ist. </param>
        /// <param name="alarmName"> der Name der Ressource (Alarms). </param>
        /// <returns>
        ///     Name des Alarms für Lokalisierungstexte.
        /// </returns>
        public static string GetLocalizableAlarmName(string groupFullName, string alarmName)
        {
            // Builds "@AlarmSystem.Alarms." + group + "." + alarm name. Example: group
            // "Plant.Line1" and alarm "Overheat" give "@AlarmSystem.Alarms.Plant.Line1.Overheat".
            // StringBuilder.Append adds nothing for a null string, so a null group yields
            // "@AlarmSystem.Alarms..Overheat".
            StringBuilder builder = new StringBuilder(LocalizableKeyConstants.RootPraefixAlarm);
            builder.Append(groupFullName);
            // The dot separates the last group segment from the alarm name. Without it the two
            // would merge into one segment of the key.
            builder.Append(".");
            builder.Append(alarmName);
            builder.Append(LocalizableKeyConstants.SuffixLocalizedName);

            return builder.ToString();
        }

        /// <summary>
        ///     Erzeugt den Textbezeichner für einen lokalisierten Alarm.
        /// </summary>
        /// <param name="groupFullName"> der Name der Alarmgruppe in der der Alarm enthalten ist. </param>
        /// <param name="alarmName"> der Name der Ressource (Alarms). </param>
        /// <returns>
        ///     Text des Alarms für Lokalisierungstexte.
        /// </returns>
        public static string GetLocalizableAlarmText(string groupFullName, string alarmName)
        {
            // Same key as GetLocalizableAlarmName, but ending in "Text" with no dot before it.
            // Example: group "Plant.Line1" and alarm "Overheat" give
            // "@AlarmSystem.Alarms.Plant.Line1.OverheatText".
            StringBuilder builder = new StringBuilder(LocalizableKeyConstants.RootPraefixAlarm);
            builder.Append(groupFullName);
            builder.Append(".");
            builder.Append(alarmName);
            builder.Append(LocalizableKeyConstants.SuffixLocalizedText);

            return builder.ToString();
        }

        /// <summary>
        ///     Erzeugt den Namensbezeichner für einen lokalisierten Alarmgruppen.
        /// </summary>
        /// <param name="groupFullName"> der Name der Alarmgruppe. </param>
        /// <returns>
        ///     Name der Alarmgruppe für Lokalisierungstexte.
        /// </returns>
        public static string GetLocalizableAlarmGroupName(string groupFullName)
        {
            // A group key has no separator after the prefix beyond the one the prefix already ends
            // with. Example: "Plant.Line1" gives "@AlarmSystem.Groups.Plant.Line1". String
            // concatenation treats a null argument as empty.
            return RootPraefixAlarmGroup + groupFullName + LocalizableKeyConstants.SuffixLocalizedName;
        }

        /// <summary>
        ///     Erzeugt den Namensbezeichner für einen lokalisierte Alarmklasse.
        /// </summary>
        /// <param name="className"> der Name der Alarmklasse. </param>
        /// <returns>
        ///     Name der Alarmklasse für Lokalisierungstexte.
        /// </returns>
        public static string GetLocalizableAlarmClassName(string className)
        {
            // Example: class "Error" gives "@AlarmSystem.Classes.Error". The state keys below
            // share this stem and append a state part.
            return RootPraefixAlarmClass + className + LocalizableKeyConstants.SuffixLocalizedName;
        }

        /// <summary>
        ///     Erzeugt den Namenslokalisierungs-Bezeichner für <c>Active</c>.
        /// </summary>
        /// <param name="className"> der Name der Alarmklasse. </param>
        public static string GetLocalizableTextActive(string className)
        {
            // Example: "Error" gives "@AlarmSystem.Classes.Error.Active". The appendix brings its
            // own leading dot, so none is added here.
            return RootPraefixAlarmClass + className + LocalizableKeyConstants.AppendixAlarmClassLocalizedActiveName;
        }

        /// <summary>
        ///     Erzeugt den Namenslokalisierungs-Bezeichner für <c>ActiveAcknowledged</c>.
        /// </summary>
        /// <param name="className"> der Name der Alarmklasse. </param>
        public static string GetLocalizableTextActiveAcknowledged(string className)
        {
            // Example: "Error" gives "@AlarmSystem.Classes.Error.ActiveAcknowledged".
            return RootPraefixAlarmClass + className + LocalizableKeyConstants.AppendixAlarmClassLocalizedActiveAcknowledgeName;
        }

        /// <summary>
        ///     Erzeugt den Namenslokalisierungs-Bezeichner für <c>Inactive</c>.
        /// </summary>
        /// <param name="className"> der Name der Alarmklasse. </param>
        public static string GetLocalizableTextInactive(string className)
        {
            // Example: "Error" gives "@AlarmSystem.Classes.Error.Inactive".
            return RootPraefixAlarmClass + className + LocalizableKeyConstants.AppendixAlarmClassLocalizedInactiveName;
        }

        /// <summary>
        ///     Erzeugt den Namenslokalisierungs-Bezeichner für <c>AcknowledgedInactive</c>.
        /// </summary>
        /// <param name="className"> der Name der Alarmklasse. </param>
        public static string GetLocalizableTextAcknowledgedInactive(string className)
        {
            // Example: "Error" gives "@AlarmSystem.Classes.Error.AcknowledgedInactive". Note the
            // word order differs from ActiveAcknowledged.
            return RootPraefixAlarmClass + className + LocalizableKeyConstants.AppendixAlarmClassLocalizedAcknowledgedInactiveName;
        }

        /// <summary>
        ///     Erzeugt den Namenslokalisierungs-Bezeichner für <c>Cleared</c>.
        /// </summary>
        /// <param name="className"> der Name der Alarmklasse. </param>
        public static string GetLocalizableTextCleared(string className)
        {
            // Example: "Error" gives "@AlarmSystem.Classes.Error.Cleared".
            return RootPraefixAlarmClass + className + LocalizableKeyConstants.AppendixAlarmClassLocalizedClearedName;
        }
        #endregion Methoden
    }
}
