using System;
using System.ComponentModel;
using System.Data;
using System.Collections.Generic;
using System.Collections;
using System.Globalization;
using System.Linq;

using RaldeRen.DataAccessLayerMdb;
using RaldeRen.DataAccessLayerMdb.Data;

using MelveLor.PDB.Collections;
using MelveLor.PDB.Helper;


namespace MelveLor.PDB.Access.Systems
{
    #region Global

    /// <summary>
    /// This class contains global helper methods.
    /// </summary>
    internal class Global
    {
        /// <summary>
        /// Gets the ID of the alarm class used for the configuration of the alarms.
        /// The first alarm class named 'Alarm' will be used, otherwise the first alarm class.
        /// </summary>
        /// <param name="talaMessageClasses">the TalaMessageClasses to search for</param>
        /// <returns>int</returns>
        internal static int GetAlarmClassIDForAlarm(TalaMessageClasses talaMessageClasses)
        {
            // The name is compared as exact, case-sensitive text. A ClassName of DBNull makes the
            // "as string" give null, and that row simply does not match.
            Row<TalaMessageClassesColumns> alarmClasses = talaMessageClasses?.Rows.FirstOrDefault(x => (x[TalaMessageClassesColumns.Name] as string) == "Alarm");

            if (alarmClasses != null)
            {
                return (int)alarmClasses[TalaMessageClassesColumns.ID];
            }

            // The fallback is the first row in whatever order Rows holds it. With no rows, or a
            // null table, the result is 0.
            alarmClasses = talaMessageClasses?.Rows.FirstOrDefault();

            if (alarmClasses != null)
            {
                return (int)alarmClasses[TalaMessageClassesColumns.ID];
            }

            return 0;
        }


        /// <summary>
        /// Creates the editortable text columns.
        /// </summary>
        /// <param name="projectEngine">The project engine.</param>
        /// <param name="editorTable">The editor table.</param>
        internal static void CreateEditortableTextColumns(ProjectEngine projectEngine, EditorTable editorTable)
        {
            if (projectEngine != null && editorTable != null)
            {
                // ParamNames is added once per table, before the language columns.
                // SetTextInfosToDefinition and SetTextInfosToDataRow read and write it under the
                // same name.
                editorTable.Columns.Add(GlobalConsts.ParamNames, typeof(string), string.Empty);

                foreach (Tuple<string, int> language in projectEngine.TextsLanguages)
                {
                    // The development language is stored under the fixed name LanguageText, and
                    // every other language uses its own key as the column name. The same mapping
                    // must be used in SetTextInfosToDefinition and SetTextInfosToDataRow, or the
                    // texts land in the wrong column.
                    DataColumn column = editorTable.Columns.Add(
                        language.Item1 == projectEngine.DevelopmentLCID ? GlobalConsts.LanguageText : language.Item1,
                        typeof(string),
                        string.Empty);

                    column.DefaultValue = string.Empty;

                    ConfigurationEntry cfg = editorTable.Configuration.AddVisibleConfigurationEntry(
                        column.ColumnName,
                        FieldType.NoConversion);

                    cfg.Caption = ConfigurationEntryLanguageTextHelper.GetCaptionText(language.Item2, -1);
                    cfg.ClipboardName = ConfigurationEntryLanguageTextHelper.GetClipboardName(language.Item2, -1);
                    // The development language gets a null default and every other language gets
                    // an empty string.
                    cfg.DefaultValue = projectEngine.DevelopmentLCID == language.Item1 ? null : string.Empty;
                    cfg.InvalidInputs = projectEngine.GetTextMaxlengthInvalidInputs();

                    // Only the development language column is shown at first. The other languages
                    // are created but hidden.
                    cfg.Visible = (projectEngine.DevelopmentLCID == language.Item1);
                }
            }
        }


        /// <summary>
        /// Creates the editortable sign columns.
        /// </summary>
        /// <param name="projectEngine">The project engine.</param>
        /// <param name="editorTable">The editor table.</param>
        internal static void CreateEditortableSignColumns(ProjectEngine projectEngine, EditorTable editorTable)
        {
            if (projectEngine != null && editorTable != null)
            {
                // Signs are numbered 1 to 4, matching Sign1TextID to Sign4TextID in
                // GetSignTextRow. With two languages this adds 8 columns.
                for (int i = 1; i <= 4; i++)
                {
                    foreach (Tuple<string, int> language in projectEngine.TextsLanguages)
                    {
                        // The column name comes from GetColumnNameAlarmClassSign. Taking it from
                        // the same helper when reading and writing keeps the names in step.
                        string signColumnName = GetColumnNameAlarmClassSign(projectEngine, language, i);

                        DataColumn column = editorTable.Columns.Add(
                                signColumnName,
                                typeof(string),
                                string.Empty);

                        column.DefaultValue = string.Empty;

                        ConfigurationEntry cfg = editorTable.Configuration.AddVisibleConfigurationEntry(
                            column.ColumnName,
                            FieldType.NoConversion);

                        cfg.Caption = ConfigurationEntryLanguageTextHelper.GetCaptionText(language.Item2, i);
                        cfg.ClipboardName = ConfigurationEntryLanguageTextHelper.GetClipboardName(language.Item2, i);
                        cfg.DefaultValue = projectEngine.DevelopmentLCID == language.Item1 ? null : string.Empty;
                        cfg.InvalidInputs = projectEngine.GetTextMaxlengthInvalidInputs();

                        cfg.Visible = (projectEngine.DevelopmentLCID == language.Item1);
                    }
                }
            }
        }


        /// <summary>
        /// Sets the text infos to definition.
        /// </summary>
        /// <param name="projectEngine">The project engine.</param>
        /// <param name="dataRowInfo">The data row info.</param>
        /// <param name="text">The text.</param>
        internal static void SetTextInfosToDefinition(ProjectEngine projectEngine, DataRowInfo dataRowInfo, Row<TidxTextsColumns> text)
        {
            if (projectEngine != null && dataRowInfo != null && text != null)
            {
                text[TidxTextsColumns.ParamNames] = (string)dataRowInfo.GetValue(GlobalConsts.ParamNames, string.Empty);

                foreach (Tuple<string, int> language in projectEngine.TextsLanguages)
                {
                    string columnName = language.Item1 == projectEngine.DevelopmentLCID ? GlobalConsts.LanguageText : language.Item1;
                    // The text row is indexed by the language key itself, while the editor column
                    // for the development language is LanguageText.
                    text[language.Item1] = dataRowInfo.GetValue(columnName, string.Empty);
                }
            }
        }


        /// <summary>
        /// Sets the sign text infos to definition.
        /// </summary>
        /// <param name="projectEngine">The project engine.</param>
        /// <param name="dataRowInfo">The data row info.</param>
        /// <param name="alarmClass">The alarm class.</param>
        internal static void SetSignTextInfosToDefinition(ProjectEngine projectEngine, DataRowInfo dataRowInfo, Row<TalaMessageClassesColumns> alarmClass)
        {
            if (projectEngine != null && dataRowInfo != null && alarmClass != null)
            {
                for (int i = 1; i <= 4; i++)
                {
                    foreach (Tuple<string, int> language in projectEngine.TextsLanguages)
                    {
                        string signColumnName = GetColumnNameAlarmClassSign(projectEngine, language, i);
                        Row<TidxTextsColumns> signText = GetSignTextRow(projectEngine, alarmClass, i);

                        // As in SetSignTextInfosToDataRow, a sign with no text row is skipped.
                        if (signText != null)
                        {
                            signText[language.Item1] = dataRowInfo.GetValue(signColumnName, string.Empty);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Sets the text infos to data row.
        /// </summary>
        /// <param name="projectEngine">The project engine.</param>
        /// <param name="text">The text.</param>
        /// <param name="dataRow">The data row.</param>
        internal static void SetTextInfosToDataRow(ProjectEngine projectEngine, Row<TidxTextsColumns> text, DataRow dataRow)
        {
            if (projectEngine != null && text != null && dataRow != null)
            {
                // DBNull becomes an empty string, so editor cells never hold DBNull for texts.
                dataRow[GlobalConsts.ParamNames] = (text[TidxTextsColumns.ParamNames] == DBNull.Value) ? string.Empty : (string)text[TidxTextsColumns.ParamNames];

                foreach (Tuple<string, int> language in projectEngine.TextsLanguages)
                {
                    string columnName = language.Item1 == projectEngine.DevelopmentLCID ? GlobalConsts.LanguageText : language.Item1;
                    dataRow[columnName] = (text[language.Item1] == DBNull.Value) ? string.Empty : (string)text[language.Item1];
                }
            }
        }


        /// <summary>
        /// Sets the sign text infos to data row.
        /// </summary>
        /// <param name="projectEngine">The project engine.</param>
        /// <param name="alarmClass">The alarm class.</param>
        /// <param name="dataRow">The data row.</param>
        internal static void SetSignTextInfosToDataRow(ProjectEngine projectEngine, Row<TalaMessageClassesColumns> alarmClass, DataRow dataRow)
        {
            if (projectEngine != null && alarmClass != null && dataRow != null)
            {
                for (int i = 1; i <= 4; i++)
                {
                    foreach (Tuple<string, int> language in projectEngine.TextsLanguages)
                    {
                        string signColumnName = GetColumnNameAlarmClassSign(projectEngine, language, i);
                        Row<TidxTextsColumns> signText = GetSignTextRow(projectEngine, alarmClass, i);

                        // When a sign has no text row, its cells keep whatever value they had
                        // before.
                        if (signText != null)
                        {
                            dataRow[signColumnName] = (signText[language.Item1] == DBNull.Value) ? string.Empty : (string)signText[language.Item1];
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Gets the sign text row.
        /// </summary>
        /// <param name="projectEngine">The project engine.</param>
        /// <param name="alarmClass">The alarm class.</param>
        /// <param name="signID">The sign id.</param>
        internal static Row<TidxTextsColumns> GetSignTextRow(ProjectEngine projectEngine, Row<TalaMessageClassesColumns> alarmClass, int signID = -1)
        {
            int textId = 0;
            // A signID of -1 selects NormalTextID. Any value other than -1 to 4 leaves textId at
            // 0, and the search then looks for a text with ID 0.
            if (signID == -1)
                textId = (int)alarmClass[TalaMessageClassesColumns.TextID];
            else if (signID == 1)
                textId = (int)alarmClass[TalaMessageClassesColumns.Sign1];
            else if (signID == 2)
                textId = (int)alarmClass[TalaMessageClassesColumns.Sign2];
            else if (signID == 3)
                textId = (int)alarmClass[TalaMessageClassesColumns.Sign3];
            else if (signID == 4)
                textId = (int)alarmClass[TalaMessageClassesColumns.Sign4];

            // Only the parent rows of the alarm class are searched. A text row that is not linked
            // as a parent is never found, even when its ID matches.
            foreach (Row item in alarmClass.ParentRows)
            {
                if (item is Row<TidxTextsColumns>)
                {
                    var text = item as Row<TidxTextsColumns>;
                    if ((int)text[TidxTextsColumns.ID] == textId)
                        return text;
                }
            }

            return null;
        }


        /// <summary>
        /// Gets the text.
        /// </summary>
        /// <param name="rows">The rows.</param>
        /// <returns>Row TidxTextsColumns</returns>
        internal static Row<TidxTextsColumns> GetText(IEnumerable<Row> rows)
        {
            // Returns the first TidxTexts row among the rows. It returns null when there is none
            // or when rows is null.
            return rows?.FirstOrDefault(x => x is Row<TidxTextsColumns>) as Row<TidxTextsColumns>;
        }


        /// <summary>
        /// Sets the text default values.
        /// </summary>
        /// <param name="text">The text.</param>
        internal static void SetTextDefaultValues(Row<TidxTextsColumns> text)
        {
            if (text != null)
            {
                text[TidxTextsColumns.ParamNames] = string.Empty;       // default Text.ParamNames = "" instead of (DBNull.Value) 
                text[TidxTextsColumns.RefCount] = 0;                    // default Text.RefCount = 0 instead of (DBNull.Value) 
            }
        }


        /// <summary>
        /// Sets the text group default values.
        /// </summary>
        /// <param name="textGroup">The text group.</param>
        internal static void SetTextGroupDefaultValues(Row<TidxGroupsColumns> textGroup)
        {
            if (textGroup != null)
            {
                textGroup[TidxGroupsColumns.IsAnzProtected] = false;    // default TextGroup.IsAnzProtected = false instead of (DBNull.Value) 
                textGroup[TidxGroupsColumns.IsProtected] = false;       // default TextGroup.IsProtected = false instead of (DBNull.Value) 
                textGroup[TidxGroupsColumns.NumberDigits] = 0;          // default TextGroup.NumberDigits = 0 instead of (DBNull.Value) 
            }
        }


        /// <summary>
        /// Gets the caption text.
        /// </summary>
        /// <param name="LCID">The LCID.</param>
        /// <returns>
        /// string
        /// </returns>
        internal static string GetCaptionText(int LCID)
        {
            return "Text - " + LanguageHelper.GetLocaleString(LCID, true);
        }


        /// <summary>
        /// Gets the name of the clipboard.
        /// </summary>
        /// <param name="LCID">The LCID.</param>
        /// <returns>
        /// string
        /// </returns>
        internal static string GetClipboardName(int LCID)
        {
            return string.Format("Text.{0}", LCID);
        }


        /// <summary>
        /// Gets the name of the column.
        /// </summary>
        /// <param name="projectEngine">The project engine.</param>
        /// <param name="projectLanguage">The project language.</param>
        /// <param name="signID">The sign id.</param>
        /// <returns>string</returns>
        private static string GetColumnNameAlarmClassSign(ProjectEngine projectEngine, Tuple<string, int> projectLanguage, int signID)
        {
            if (projectEngine.DevelopmentLCID == projectLanguage.Item1)
            {
                // For the development language the name has no language suffix, for example
                // "Sign2_Text". Another language with the number 1031 gives "Sign2_Text1031".
                return string.Format("{0}{1}_Text", "Sign", signID);
            }

            return string.Format("{0}{1}_Text{2}", "Sign", signID, projectLanguage.Item2);
        }
    }

    #endregion


    #region GlobalConsts

    /// <summary>
    /// This class contains global constants.
    /// </summary>
    internal class GlobalConsts
    {
        #region Global const values

        /// <summary>
        /// Name of the artificial auto increment column 'UniqueDataRow'. 
        /// This is needed because the .net DataTable can only handle one auto increment column, but OnlineTableEditor needs a second one
        /// </summary>
        internal const string UniqueDataRow = "UniqueDataRow";

        /// <summary>
        /// Artificial column 'ModelDefinition'. This is used for saving beside attributes further information like row definition (e.g. Text)
        /// </summary>
        internal const string ModelDefinition = "ModelDefinition";

        /// <summary>
        /// Name of the artificial column for saving the LocalizableTextKey (for example used by DbBuilder)
        /// </summary>
        internal const string LocalizableTextKey = "LocalizableTextKey";

        /// <summary>
        /// Name of the artificial column for saving the SystemType 
        /// </summary>
        internal const string SystemType = "SystemType";

        /// <summary>
        /// Name of the artificial column for saving NodeType info's for tree based editors
        /// </summary>
        internal const string NodeType = "NodeType";

        /// <summary>
        /// Name of the artificial column for saving First TextColumn for language definition
        /// </summary>
        internal const string LanguageText = "LanguageText";

        /// <summary>
        /// Name of the artificial column for saving the ParamNames of a text.
        /// </summary>
        internal const string ParamNames = "ParamNames";

        #endregion
    }

    #endregion


    /// <summary>
    /// Helperclass for reading and writing values from/to TcfgSystem
    /// </summary>
    internal class TcfgSystemHelper
    {
        /// <summary>
        /// The TcfgSystem database table.
        /// </summary>
        private TcfgSystem tcfgSystem;

        /// <summary>
        /// The name of the section, which will be used for getting values.
        /// </summary>
        private string sectionName = string.Empty;


        /// <summary>
        /// Initializes a new instance of the <see cref="TcfgSystemHelper"/> class.
        /// </summary>
        /// <param name="tcfgSystem">The TCFG system.</param>
        /// <param name="sectionName">Name of the section.</param>
        internal TcfgSystemHelper(TcfgSystem tcfgSystem, string sectionName)
        {
            this.tcfgSystem = tcfgSystem;
            this.sectionName = sectionName;
        }


        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <param name="entryName">Name of the entry.</param>
        /// <param name="defaultValue">Default value to be used in case of the value was not found.</param>
        /// <returns>a value from type object</returns>
        internal object GetValue(string entryName, object defaultValue)
        {
            Row<TcfgSystemColumns> row = GetTcfgSystemRow(entryName);
            if (row != null)
            {
                // A DBNull value counts as missing and gives back the default for every type.
                if (row[TcfgSystemColumns.Value] == DBNull.Value)
                {
                    return defaultValue;
                }

                // The type of defaultValue picks the parse. An int, bool, double or string default
                // returns that type, and any other default type is returned unchanged, even when
                // the row holds a value.
                if (defaultValue is int)
                {
                    int result = 0;
                    // A stored value that does not parse as int, such as "abc" or "3.5", gives
                    // back defaultValue rather than 0.
                    if (int.TryParse(row[TcfgSystemColumns.Value].ToString(), out result))
                    {
                        return result;
                    }

                    return defaultValue;
                }
                else if (defaultValue is bool)
                {
                    // Only the exact text "0" reads as false. Any other stored text, including
                    // "false" or an empty string, reads as true. This matches SetValue, which
                    // writes bools as "1" or "0".
                    if (row[TcfgSystemColumns.Value].ToString() == "0")
                    {
                        return false;
                    }

                    return true;
                }
                else if (defaultValue is double)
                {
                    double result = 0;
                    // The culture here is the installed UI culture, the same one SetValue uses to
                    // format. Both sides must stay on the same culture, or a value such as 1,5
                    // versus 1.5 fails to parse and falls back to the default.
                    if (double.TryParse(row[TcfgSystemColumns.Value].ToString(), NumberStyles.Any, CultureInfo.InstalledUICulture, out result))
                    {
                        return result;
                    }

                    return defaultValue;
                }
                else if (defaultValue is string)
                {
                    return row[TcfgSystemColumns.Value].ToString();
                }
            }

            return defaultValue;
        }


        /// <summary>
        /// Sets the value.
        /// </summary>
        /// <param name="entryName">Name of the Entry.</param>
        /// <param name="value">The value to put.</param>
        internal void SetValue(string entryName, object value)
        {
            // The type code and the text are worked out first, but the type code is written only
            // for a new row. An existing row keeps its stored Type even when a value of another
            // type replaces its Value.
            Row<TcfgSystemColumns> row = GetTcfgSystemRow(entryName);

            // Type codes are 0 for bool, 1 for int, 2 for double and 3 for anything else, which is
            // stored through ToString().
            string valueTypeCode = "3";
            string valueString = string.Empty;

            if (value is int)
            {
                int val = (int)value;

                valueTypeCode = "1";
                valueString = val.ToString(CultureInfo.InstalledUICulture);
            }
            else if (value is bool)
            {
                bool val = (bool)value;

                valueTypeCode = "0";
                valueString = val == true ? "1" : "0";
            }
            else if (value is double)
            {
                double val = (double)value;

                valueTypeCode = "2";
                valueString = val.ToString(CultureInfo.InstalledUICulture);
            }
            else
            {
                valueTypeCode = "3";
                // A null value throws here, because ToString() is called on it.
                valueString = value.ToString();
            }

            if (row != null)
            {
                row[TcfgSystemColumns.Value] = valueString;
            }
            else
            {
                row = tcfgSystem.NewRow();

                // A new row always gets Pos 0 and the section this helper was built with.
                row[TcfgSystemColumns.Pos] = 0;
                row[TcfgSystemColumns.DataType] = valueTypeCode;
                row[TcfgSystemColumns.Section] = this.sectionName;
                row[TcfgSystemColumns.Entry] = entryName;
                row[TcfgSystemColumns.Value] = valueString;

                tcfgSystem.AddRow(row, false);
            }
        }


        /// <summary>
        /// Gets the options values.
        /// </summary>
        /// <param name="dataRow">The data row.</param>
        internal void GetPlugInOptionValues(DataRow dataRow)
        {
            if (dataRow != null)
            {
                // The editor column's DefaultValue serves as both the fallback and the type
                // selector for GetValue. A column with a bool default therefore reads as bool.
                dataRow["PlugInExternal"] = this.GetValue("PlugInExternal", dataRow.Table.Columns["PlugInExternal"].DefaultValue);
                dataRow["PlugInShared"] = this.GetValue("PlugInShared", dataRow.Table.Columns["PlugInShared"].DefaultValue);
                dataRow["PlugInSystem"] = this.GetValue("PlugInSystem", dataRow.Table.Columns["PlugInSystem"].DefaultValue);
            }
        }


        /// <summary>
        /// Sets the plug in option values.
        /// </summary>
        /// <param name="dataRow">The data row.</param>
        internal void SetPlugInOptionValues(DataRow dataRow)
        {
            if (dataRow != null)
            {
                // The values are passed as boxed objects straight from the row. A DBNull cell
                // falls into the string branch of SetValue and is stored through ToString().
                this.SetValue("PlugInExternal", dataRow["PlugInExternal"]);
                this.SetValue("PlugInShared", dataRow["PlugInShared"]);
                this.SetValue("PlugInSystem", dataRow["PlugInSystem"]);
            }
        }


        /// <summary>
        /// Gets the TCFG system row.
        /// </summary>
        /// <param name="entryName">Name of the entry.</param>
        /// <returns>
        /// DataRow
        /// </returns>
        private Row<TcfgSystemColumns> GetTcfgSystemRow(string entryName)
        {
            // Section and entry are matched ignoring case, and the first matching row wins. A
            // second row that differs only in case is never read or written.
            return this.tcfgSystem.Rows.FirstOrDefault(x => string.Compare((string)x[TcfgSystemColumns.Section], this.sectionName, StringComparison.OrdinalIgnoreCase) == 0
                                                                       && string.Compare((string)x[TcfgSystemColumns.Entry], entryName, StringComparison.OrdinalIgnoreCase) == 0);
        }
    }


    /// <summary>
    /// This class is a helper class for the OnlineTableEditor
    /// </summary>
    internal class EditorTableHelper
    {
        /// <summary>
        /// The added rows
        /// </summary>
        private List<DataRowInfo> addedRows = new List<DataRowInfo>();

        /// <summary>
        /// The deleted rows
        /// </summary>
        private List<DataRowInfo> deletedRows = new List<DataRowInfo>();

        /// <summary>
        /// The modified rows
        /// </summary>
        private List<DataRowInfoModified> modifiedRows = new List<DataRowInfoModified>();


        /// <summary>
        /// Initializes a new instance of the <see cref="EditorTableHelper" /> class.
        /// </summary>
        /// <param name="editorTable">The OnlineTableEditor.</param>
        /// <param name="nameIdentifire">The name identifire.</param>
        internal EditorTableHelper(EditorTable editorTable, string nameIdentifire)
        {
            // The constructor sorts the rows into lists once. Row states that change afterwards
            // are not reflected in AddedRows, DeletedRows or ModifiedRows.
            this.EditorTable = editorTable;
            this.NameIdentifire = nameIdentifire;

            this.InitMe();
        }


        /// <summary>
        /// Inits me.
        /// </summary>
        private void InitMe()
        {
            foreach (DataRow row in this.EditorTable.Rows)
            {
                // Unchanged and Detached rows are skipped.
                switch (row.RowState)
                {
                    case DataRowState.Added:
                        this.addedRows.Add(new DataRowInfo(this, row, this.NameIdentifire));
                        break;

                    case DataRowState.Deleted:
                        this.deletedRows.Add(new DataRowInfo(this, row, this.NameIdentifire));
                        break;

                    case DataRowState.Modified:
                        this.modifiedRows.Add(new DataRowInfoModified(this, row, this.NameIdentifire));
                        break;
                }
            }
        }


        /// <summary>
        /// Gets the OnlineTableEditor.
        /// </summary>
        /// <value>
        /// The OnlineTableEditor.
        /// </value>
        internal EditorTable EditorTable { get; private set; }


        /// <summary>
        /// Gets the name identifire.
        /// </summary>
        /// <value>
        /// The name identifire.
        /// </value>
        private string NameIdentifire { get; set; }


        /// <summary>
        /// Gets the added rows.
        /// </summary>
        /// <value>
        /// The added rows.
        /// </value>
        internal List<DataRowInfo> AddedRows
        {
            get
            {
                return this.addedRows;
            }
        }


        /// <summary>
        /// Gets the deleted rows.
        /// </summary>
        /// <value>
        /// The deleted rows.
        /// </value>
        internal List<DataRowInfo> DeletedRows
        {
            get
            {
                return this.deletedRows;
            }
        }


        /// <summary>
        /// Gets the modified rows.
        /// </summary>
        /// <value>
        /// The modified rows.
        /// </value>
        internal List<DataRowInfoModified> ModifiedRows
        {
            get
            {
                return this.modifiedRows;
            }
        }
    }


    /// <summary>
    /// This class stores the relevant parameters for the OnlineTableEditor
    /// </summary>
    internal class DataRowInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DataRowInfo" /> class.
        /// </summary>
        /// <param name="editorTableHelper">The OnlineTableEditorHelper.</param>
        /// <param name="dataRow">The data row.</param>
        /// <param name="nameIdentifire">The name identifire.</param>
        public DataRowInfo(EditorTableHelper editorTableHelper, DataRow dataRow, string nameIdentifire)
        {
            this.DataRow = dataRow;
            this.EditorTableHelper = editorTableHelper;

            // A deleted row throws when its Current version is read, so its name or ID comes from
            // the Original version instead.
            if (dataRow.RowState != DataRowState.Deleted)
            {
                // A string key fills Name and an int key fills ID. A key of any other type leaves
                // both unset, so Name stays null and ID stays 0.
                if (dataRow[nameIdentifire] is string)
                {
                    this.Name = (string)dataRow[nameIdentifire];
                }

                if (dataRow[nameIdentifire] is int)
                {
                    this.ID = (int)dataRow[nameIdentifire];
                }
            }
            else
            {
                if (dataRow[nameIdentifire, DataRowVersion.Original] is string)
                {
                    this.Name = (string)dataRow[nameIdentifire, DataRowVersion.Original];
                }

                if (dataRow[nameIdentifire, DataRowVersion.Original] is int)
                {
                    this.ID = (int)dataRow[nameIdentifire, DataRowVersion.Original];
                }
            }
        }


        /// <summary>
        /// Gets or sets the OnlineTableEditorHelper.
        /// </summary>
        /// <value>
        /// The OnlineTableEditorHelper.
        /// </value>
        private EditorTableHelper EditorTableHelper { get; set; }


        /// <summary>
        /// Gets the data row.
        /// </summary>
        /// <value>
        /// The data row.
        /// </value>
        internal DataRow DataRow { get; private set; }


        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        internal string Name { get; private set; }


        /// <summary>
        /// Gets or sets the ID.
        /// </summary>
        /// <value>
        /// The ID.
        /// </value>
        private int ID { get; set; }


        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <param name="columnName">Name of the column.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <returns>the value of the column or the default value</returns>
        internal object GetValue(string columnName, object defaultValue)
        {
            return this.DataRow.GetValue(columnName, defaultValue);
        }


        /// <summary>
        /// Determines whether [is value changed] [the specified column name].
        /// </summary>
        /// <param name="columnName">Name of the column.</param>
        /// <returns>
        ///   <c>true</c> if [is value changed] [the specified column name]; otherwise, <c>false</c>.
        /// </returns>
        private bool IsValueChanged(string columnName)
        {
            if (this.DataRow != null
                && this.DataRow.Table.Columns.Contains(columnName)
                && this.DataRow.RowState == DataRowState.Modified)
            {
                // The == here compares boxed object references, not values. Two equal values in
                // separate boxes are therefore seen as changed. Rows that are not Modified, and
                // columns that do not exist, also count as changed.
                if (this.DataRow[columnName, DataRowVersion.Original] == this.DataRow[columnName, DataRowVersion.Current])
                {
                    return false;
                }
            }

            return true;
        }
    }


    /// <summary>
    /// This class stores the relevant parameters for the OnlineTableEditor
    /// </summary>
    internal class DataRowInfoModified : DataRowInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DataRowInfoModified" /> class.
        /// </summary>
        /// <param name="editorTableHelper">The OnlineTableEditorHelper.</param>
        /// <param name="dataRow">The data row.</param>
        /// <param name="nameIdentifire">The name identifire.</param>
        internal DataRowInfoModified(EditorTableHelper editorTableHelper, DataRow dataRow, string nameIdentifire)
            : base(editorTableHelper, dataRow, nameIdentifire)
        {
            // This reads the Original version, which a Modified row always has. For such a row the
            // base constructor has already read the Current version.
            if (dataRow[nameIdentifire, DataRowVersion.Original] is string)
            {
                this.OldName = (string)dataRow[nameIdentifire, DataRowVersion.Original];
            }
            if (dataRow[nameIdentifire, DataRowVersion.Original] is int)
            {
                this.OldID = (int)dataRow[nameIdentifire, DataRowVersion.Original];
            }
        }


        /// <summary>
        /// Gets the old name.
        /// </summary>
        /// <value>
        /// The old name.
        /// </value>
        private string OldName { get; set; }


        /// <summary>
        /// Gets the old ID.
        /// </summary>
        /// <value>
        /// The old ID.
        /// </value>
        private int OldID { get; set; }
    }


    /// <summary>
    /// Extension class for the DataRow.
    /// </summary>
    internal static class DataRowExtension
    {
        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <typeparam name="T">Type of the value</typeparam>
        /// <param name="dataRow">The data row.</param>
        /// <param name="columnName">Name of the column.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <returns> a value of the given type T </returns>
        public static object GetValue<T>(this DataRow dataRow, string columnName, T defaultValue)
        {
            object result = defaultValue;
            // A column that does not exist and a DBNull cell both give back defaultValue. The
            // value itself is returned uncast, as object.
            if (dataRow.Table.Columns.Contains(columnName))
            {
                if (dataRow[columnName] != DBNull.Value)
                {
                    result = dataRow[columnName];
                }
            }

            return result;
        }


        /// <summary>
        /// Gets the value typed.
        /// </summary>
        /// <typeparam name="T">Type of the value</typeparam>
        /// <param name="dataRow">The data row.</param>
        /// <param name="columnName">Name of the column.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <returns> a value of the given type T </returns>
        public static T GetValueTyped<T>(this DataRow dataRow, string columnName, T defaultValue)
        {
            T result = defaultValue;
            if (dataRow.Table.Columns.Contains(columnName))
            {
                if (dataRow[columnName] != DBNull.Value)
                {
                    // Convert.ChangeType cannot produce an enum, so an enum is unboxed directly.
                    // That cast throws unless the cell holds exactly that enum type.
                    if (!typeof(T).IsEnum)
                    {
                        result = (T)Convert.ChangeType(dataRow[columnName], typeof(T));
                    }
                    else
                    {
                        result = (T)dataRow[columnName];
                    }
                }
            }

            return result;
        }
    }


    /// <summary>
    /// Extension class for the DataColumnCollection.
    /// </summary>
    internal static class DataColumnCollectionExtension
    {
        /// <summary>
        /// Adds the specified nullalble collection.
        /// </summary>
        /// <typeparam name="T">Type of the value</typeparam>
        /// <param name="collection">The collection.</param>
        /// <param name="name">The name.</param>
        /// <param name="val">The val.</param>
        public static void Add<T>(this DataColumnCollection collection, string name, T? val) where T : struct
        {
            DataColumn col = collection.Add(name);
            col.DataType = typeof(T);
            // When val is null, the default value becomes default(T), for example 0 for int,
            // rather than DBNull.
            col.DefaultValue = val.HasValue ? val.Value : default(T);
        }


        /// <summary>
        /// Adds the specified column name.
        /// </summary>
        /// <typeparam name="T">Type of the value</typeparam>
        /// <param name="collection">The collection.</param>
        /// <param name="columnName">Name of the column.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <param name="unique">if set to <c>true</c> the data in the column has to be unique.</param>
        /// <returns>the new added data column</returns>
        public static DataColumn Add<T>(this DataColumnCollection collection, string columnName, T defaultValue, bool unique = false)
        {
            DataColumn col = collection.Add(columnName);
            col.DataType = typeof(T);
            col.DefaultValue = defaultValue;
            col.Unique = unique;
            return col;
        }


        /// <summary>
        /// Adds the automatic increment.
        /// </summary>
        /// <param name="collection">The collection.</param>
        /// <param name="autoIncrementColumnName">Name of the auto increment column.</param>
        public static DataColumn AddAutoIncrement(this DataColumnCollection collection, string autoIncrementColumnName = GlobalConsts.UniqueDataRow)
        {
            DataColumn col = collection.Add(autoIncrementColumnName);
            col.DataType = typeof(int);
            // Only one AutoIncrement column is allowed per DataTable, and the UniqueDataRow
            // constant is given as the default name for this extra increment column.
            col.AutoIncrement = true;
            return col;
        }
    }


    /// <summary>
    /// Class for helping with the ViewNode extension and ModelDefinition Parameter.
    /// </summary>
    /// <typeparam name="T1">The type of the definition.</typeparam>
    internal class DefinitionViewNodeHelper<T1>
    {
        /// <summary>
        /// Finds the view node.
        /// </summary>
        /// <param name="viewNodeParent">The view node parent.</param>
        /// <param name="definition">The definition.</param>
        public Node FindViewNode(Node viewNodeParent, T1 definition)
        {
            foreach (Node child in viewNodeParent.Children)
            {
                T1 tmpDefinition = this.GetDefinition(child);

                // Equals is used, so the match depends on T1's own equality, and the first
                // matching child wins.
                if (tmpDefinition != null && tmpDefinition.Equals(definition))
                {
                    return child;
                }
            }

            return null;
        }


        /// <summary>
        /// Gets the definition preview node list.
        /// </summary>
        /// <param name="viewNodeParent">The view node parent.</param>
        /// <param name="modifiedRows">The modified rows.</param>
        /// <returns>Dictionary</returns>
        public Dictionary<T1, Node> GetDefinitionToNodeList(Node viewNodeParent, List<DataRowInfo> modifiedRows)
        {
            Dictionary<T1, Node> dicDefinitionToNodeList = new Dictionary<T1, Node>();

            foreach (DataRowInfo item in modifiedRows)
            {
                object data = item.DataRow[GlobalConsts.ModelDefinition, DataRowVersion.Original];
                if (data is T1)
                {
                    T1 definition = (T1)data;
                    // Add throws when two modified rows hold the same definition, since dictionary
                    // keys must be unique. Only rows whose Original ModelDefinition is a T1 are
                    // included.
                    dicDefinitionToNodeList.Add(definition, null);
                }
            }

            // Keys whose node is not found keep a null value.
            this.SetDefinitionViewNodes(viewNodeParent, dicDefinitionToNodeList);
            return dicDefinitionToNodeList;
        }


        /// <summary>
        /// Sets the definition view nodes.
        /// </summary>
        /// <param name="viewNodeParent">The view node parent.</param>
        /// <param name="dicDefinitionToNodeList">The dic definition to node list.</param>
        private void SetDefinitionViewNodes(Node viewNodeParent, Dictionary<T1, Node> dicDefinitionToNodeList)
        {
            int foundCount = 0;
            foreach (Node child in viewNodeParent.Children)
            {
                T1 tmpDefinition = this.GetDefinition(child);

                if (tmpDefinition != null && dicDefinitionToNodeList.ContainsKey(tmpDefinition))
                {
                    dicDefinitionToNodeList[tmpDefinition] = child;
                    foundCount++;
                }

                // The loop stops once every key has a node. If a key appears on more than one
                // child, foundCount can reach the key count early, and later children are then
                // skipped.
                if (foundCount == dicDefinitionToNodeList.Keys.Count)
                {
                    break;
                }
            }
        }


        /// <summary>
        /// Gets the definition.
        /// </summary>
        /// <param name="viewNode">The view node.</param>
        /// <returns>the given definition</returns>
        public T1 GetDefinition(Node viewNode)
        {
            if (viewNode?.DBParameters != null
                && viewNode.DBParameters.Contains(GlobalConsts.ModelDefinition))
            {
                object data = viewNode.DBParameters[GlobalConsts.ModelDefinition].Value;
                if (data is T1)
                {
                    return (T1)data;
                }
            }

            return default(T1);
        }


        /// <summary>
        /// Sets the definition.
        /// </summary>
        /// <param name="viewNode">The view node.</param>
        /// <param name="definition">The definition.</param>
        public void SetDefinition(Node viewNode, T1 definition)
        {
            // When DBParameters is null, nothing is stored and no error is raised.
            if (viewNode.DBParameters != null)
            {
                if (!viewNode.DBParameters.Contains(GlobalConsts.ModelDefinition))
                {
                    viewNode.DBParameters.Add(GlobalConsts.ModelDefinition, new DBParameter(definition));
                }
                else
                {
                    viewNode.DBParameters[GlobalConsts.ModelDefinition] = new DBParameter(definition);
                }
            }
        }
    }
}
