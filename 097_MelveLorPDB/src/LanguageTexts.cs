using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using MelveLor.PDB.Collections;

namespace MelveLor.PDB
{
   /// <summary>
   /// Raised by a data layer's script engine for each FEEDBACK line, with its expanded text.
   /// </summary>
   public delegate void ScriptFeedbackEventHandler(object sender, string message);

   /// <summary>
   /// Names and configuration entries of the per-language text columns of editor tables. A project
   /// language is (column name "L" + LCID, LCID); the development language's text sits in the column
   /// LanguageText, every other language in its own column name. Alarm class sign texts sit in
   /// Sign&lt;n&gt;_Text (development language) and Sign&lt;n&gt;_Text&lt;LCID&gt;.
   /// </summary>
   public class ConfigurationEntryLanguageTextHelper
   {
      public const string LanguageText = "LanguageText";

      private readonly string _developmentLCID;

      public ConfigurationEntryLanguageTextHelper(string developmentLCID)
      {
         _developmentLCID = developmentLCID;
      }

      public string GetLanguageDataTableColumnName(Tuple<string, int> projectLanguage)
      {
         return projectLanguage.Item1 == _developmentLCID ? LanguageText : projectLanguage.Item1;
      }

      public string GetLanguageDataTableColumnNameAlarmClassSign(Tuple<string, int> projectLanguage, int signID)
      {
         return projectLanguage.Item1 == _developmentLCID
            ? string.Format(CultureInfo.InvariantCulture, "Sign{0}_Text", signID)
            : string.Format(CultureInfo.InvariantCulture, "Sign{0}_Text{1}", signID, projectLanguage.Item2);
      }

      /// <summary>
      /// The caption of a language column: the language's name, for a sign (1..4) with its number.
      /// </summary>
      public static string GetCaptionText(int lcid, int signID)
      {
         string language;
         try
         {
            language = CultureInfo.GetCultureInfo(lcid).DisplayName;
         }
         catch (CultureNotFoundException)
         {
            language = lcid.ToString(CultureInfo.InvariantCulture);
         }
         return signID < 1 ? language : string.Format(CultureInfo.InvariantCulture, "Sign {0} ({1})", signID, language);
      }

      public static string GetClipboardName(int lcid, int signID)
      {
         return signID < 1
            ? "L" + lcid.ToString(CultureInfo.InvariantCulture)
            : string.Format(CultureInfo.InvariantCulture, "Sign{0}_L{1}", signID, lcid);
      }

      /// <summary>
      /// Adds the configuration entry of one language column (signID -1 for the text itself); only
      /// the development language's column is visible at first.
      /// </summary>
      public ConfigurationEntry SetConfigurationEntries(ConfigurationDictionary configurationDictionary, Tuple<string, int> projectLanguage, DataColumn column, string invalidInputs, int signID)
      {
         bool development = projectLanguage.Item1 == _developmentLCID;
         ConfigurationEntry entry = configurationDictionary.AddVisibleConfigurationEntry(column.ColumnName, FieldType.String);
         entry.Caption = GetCaptionText(projectLanguage.Item2, signID);
         entry.ClipboardName = GetClipboardName(projectLanguage.Item2, signID);
         entry.DefaultValue = development ? null : string.Empty;
         entry.InvalidInputs = invalidInputs;
         entry.Visible = development;
         column.DefaultValue = string.Empty;
         return entry;
      }

      /// <summary>
      /// The entries of the alarm class text and its sign texts (signs 1 .. signColumns - 1) of each
      /// language the table holds.
      /// </summary>
      public void SetConfigurationEntriesAlarmClasses(List<Tuple<string, int>> projectLanguages, DataTable dataTable, ConfigurationDictionary configurationDictionary, string invalidInputs, int signColumns = 5)
      {
         foreach (Tuple<string, int> projectLanguage in projectLanguages)
         {
            string textColumn = GetLanguageDataTableColumnName(projectLanguage);
            if (dataTable.Columns.Contains(textColumn))
            {
               SetConfigurationEntries(configurationDictionary, projectLanguage, dataTable.Columns[textColumn], invalidInputs, -1);
            }
            for (int sign = 1; sign < signColumns; sign++)
            {
               string signColumn = GetLanguageDataTableColumnNameAlarmClassSign(projectLanguage, sign);
               if (dataTable.Columns.Contains(signColumn))
               {
                  SetConfigurationEntries(configurationDictionary, projectLanguage, dataTable.Columns[signColumn], invalidInputs, sign);
               }
            }
         }
      }
   }
}
