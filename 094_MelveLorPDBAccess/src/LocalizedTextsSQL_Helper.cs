/*
 * Builds the SQL fragments that read and write per-language text columns for the project's
 * languages, always in list order. Table-side names are each language's first tuple item prefixed
 * with TidxTexts, or with the aliases TidxTexts_Text and TidxTexts_Sign1 to TidxTexts_Sign4 for
 * alarm classes. Data-side names come from a ConfigurationEntryLanguageTextHelper built with the
 * development LCID. Insert and update fragments fill values with quoted '$' placeholders named
 * after the data-side columns, and the same helper attaches configuration entries for those
 * columns. An empty language list produces empty fragments.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using MelveLor.PDB.Collections;
using MelveLor.PDB.Helper;
using MelveLor.Development.Services;

namespace MelveLor.PDB.Access
{
    /// <summary>
    /// Helper class for SQL statements and configuration entries for localized texts
    /// </summary>
    internal class LocalizedTextsSQL_Helper
    {
        /// <summary>
        /// Each tuple's Item1 is used directly as the language column name in SQL. The list is held
        /// by reference, so changes made to it later show up in the next fragment built.
        /// </summary>
        private List<Tuple<string, int>> projectLanguages = null;
        private string prefixTable = "TidxTexts";
        private string prefixDataTable = "LanguageText";

        private ConfigurationEntryLanguageTextHelper configurationEntryLanguageTextHelper = null;

        /// <summary>
        /// Constructor
        /// </summary>
        internal LocalizedTextsSQL_Helper(List<Tuple<string, int>> projectLanguages, string developmentLCID)
        {
            this.configurationEntryLanguageTextHelper = new ConfigurationEntryLanguageTextHelper(developmentLCID);
            this.projectLanguages = projectLanguages;
        }

        /// <summary>
        /// Get all language columns for Get statement
        /// </summary>
        internal string GetSQLGet()
        {
            // Joins one 'column as alias' item per language with ' , '. For example, languages A
            // and B give 'TidxTexts.A as' plus A's helper alias, then ' , TidxTexts.B as' plus B's
            // helper alias.
            string sSQL = "";
            foreach (Tuple<string, int> projectLanguage in this.projectLanguages)
            {
                if (string.IsNullOrEmpty(sSQL))
                {
                    sSQL = GetSQLGet(projectLanguage);
                }
                else
                {
                    sSQL += " , " + GetSQLGet(projectLanguage);
                }
            }

            return sSQL;
        }

        /// <summary>
        /// Get single language columns for Get statement
        /// </summary>
        internal string GetSQLGet(Tuple<string, int> projectLanguage)
        {
            return this.GetLanguageTableColumnName(projectLanguage) + " as " + this.GetLanguageDataTableColumnName(projectLanguage);
        }

        /// <summary>
        /// One internal language column name for data access
        /// </summary>
        internal string GetLanguageDataTableColumnName(Tuple<string, int> projectLanguage)
        {
            return this.configurationEntryLanguageTextHelper.GetLanguageDataTableColumnName(projectLanguage);
        }

        /// <summary>
        /// One SQL language column name
        /// </summary>
        internal string GetLanguageTableColumnName(Tuple<string, int> projectLanguage)
        {
            // Qualifies the column with the TidxTexts table name; for example, language A gives
            // TidxTexts.A.
            return this.prefixTable + "." + projectLanguage.Item1;
        }

        /// <summary>
        /// Get all language columns and values for Insert statement
        /// </summary>
        /// <returns>Item1 = columns to update, Item2 = values to update</returns>
        internal Tuple<string, string> GetSQL_Insert()
        {
            // Columns stay unqualified because they form an INSERT column list. Values follow the
            // same language order, so Item1 and Item2 line up position by position; for example,
            // languages A and B give 'A , B' and two quoted '$' placeholders in that order.
            string columns = "";
            string values = "";
            foreach (Tuple<string, int> projectLanguage in this.projectLanguages)
            {
                //Columns
                if (string.IsNullOrEmpty(columns))
                {
                    columns = projectLanguage.Item1;
                }
                else
                {
                    columns += " , " + projectLanguage.Item1;
                }
                //Values
                string sTextConfigCol = this.GetLanguageDataTableColumnName(projectLanguage);
                if (string.IsNullOrEmpty(values))
                {
                    values = "'$" + sTextConfigCol + "'";
                }
                else
                {
                    values += " , '$" + sTextConfigCol + "'";
                }
            }

            return new Tuple<string, string>(columns, values);
        }

        /// <summary>
        /// Get all language columns and values for Update statement
        /// </summary>
        internal string GetSQL_Update()
        {
            // Builds one 'TidxTexts.A = quoted $ placeholder' assignment per language, joined with
            // ' , ' for a SET clause.
            string update = "";
            foreach (Tuple<string, int> projectLanguage in this.projectLanguages)
            {
                //Columns
                 string sTextConfigCol = this.GetLanguageDataTableColumnName(projectLanguage);
                 string sLanguageTextCol = this.GetLanguageTableColumnName(projectLanguage);
                if (string.IsNullOrEmpty(update))
                {
                    update = sLanguageTextCol + " = '$" + sTextConfigCol + "'";
                }
                else
                {
                    update += " , " + sLanguageTextCol + " = '$" + sTextConfigCol + "'";
                }
            }

            return update;
        }

        /// <summary>
        /// Set configuration entries for the language texts of the query data
        /// </summary>
        internal void SetConfigurationEntries(DataTable dataTable, ConfigurationDictionary configurationDictionary, string invalidInputs, string resourceKey)
        {
            foreach (Tuple<string, int> projectLanguage in projectLanguages)
            {
                string internalColumnName = GetLanguageDataTableColumnName(projectLanguage);
                // Only languages whose data-side column is present in the table get configuration
                // entries; the others are skipped without error.
                if (dataTable.Columns.Contains(internalColumnName))
                {
                    this.configurationEntryLanguageTextHelper.SetConfigurationEntries(configurationDictionary, projectLanguage, dataTable.Columns[internalColumnName], invalidInputs, -1);
                }
            }
        }

        internal string GetSQLAlarmClassesGet()
        {
            string SQLGet = string.Empty;

            foreach (Tuple<string, int> projectLanguage in projectLanguages)
            {
                if (string.IsNullOrEmpty(SQLGet))
                {
                    SQLGet = GetLanguageTableColumnNameAlarmClass(projectLanguage) + " AS " + GetLanguageDataTableColumnNameAlarmClass(projectLanguage);
                }
                else
                {
                    SQLGet += " , " + GetLanguageTableColumnNameAlarmClass(projectLanguage) + " AS " + GetLanguageDataTableColumnNameAlarmClass(projectLanguage);
                }
                // Each language contributes five select items: its text column from
                // TidxTexts_Text, then sign columns 1 to 4 from TidxTexts_Sign1 to
                // TidxTexts_Sign4. Two languages therefore give ten items, and the query using
                // them must join TidxTexts under all five aliases.
                for (int i = 1; i <= 4; ++i)
                {
                    if (string.IsNullOrEmpty(SQLGet))
                    {
                        SQLGet = GetLanguageTableColumnNameAlarmClassSign(projectLanguage, i) + " AS " + GetLanguageDataTableColumnNameAlarmClassSign(projectLanguage, i);
                    }
                    else
                    {
                        SQLGet += " , " + GetLanguageTableColumnNameAlarmClassSign(projectLanguage, i) + " AS " + GetLanguageDataTableColumnNameAlarmClassSign(projectLanguage, i);
                    }
                }
            }

            return SQLGet;
        }

        internal Tuple<string, string> GetSQLAlarmClassesInsert(int signID = 0)
        {
            string columns = string.Empty;
            string values = string.Empty;
            foreach (Tuple<string, int> projectLanguage in projectLanguages)
            {
                //Columns
                if (string.IsNullOrEmpty(columns))
                {
                    columns = projectLanguage.Item1;
                }
                else
                {
                    columns += " , " + projectLanguage.Item1;
                }
                //Values
                if (signID == 0)
                {
                    string sTextConfigCol = GetLanguageDataTableColumnNameAlarmClass(projectLanguage);
                    if (string.IsNullOrEmpty(values))
                    {
                        values = "'$" + sTextConfigCol + "'";
                    }
                    else
                    {
                        values += " , '$" + sTextConfigCol + "'";
                    }
                }
                else
                {
                    string sTextConfigCol = GetLanguageDataTableColumnNameAlarmClassSign(projectLanguage, signID);
                    if (string.IsNullOrEmpty(values))
                    {
                        values = "'$" + sTextConfigCol + "'";
                    }
                    else
                    {
                        values += " , '$" + sTextConfigCol + "'";
                    }
                }
            }

            return new Tuple<string, string>(columns, values);
        }

        internal string GetSQLAlarmClassesUpdate(int signID = 0)
        {
            string update = string.Empty;
            foreach (Tuple<string, int> projectLanguage in projectLanguages)
            {
                //Columns
                if (signID == 0)
                {
                    string sTextConfigCol = GetLanguageDataTableColumnName(projectLanguage);
                    string sLanguageTextCol = GetLanguageTableColumnName(projectLanguage);
                    if (string.IsNullOrEmpty(update))
                    {
                        update = sLanguageTextCol + " = '$" + sTextConfigCol + "'";
                    }
                    else
                    {
                        update += " , " + sLanguageTextCol + " = '$" + sTextConfigCol + "'";
                    }
                }
                else
                {
                    string sTextConfigCol = GetLanguageDataTableColumnNameAlarmClassSign(projectLanguage, signID);
                    string sLanguageTextCol = GetLanguageTableColumnName(projectLanguage);
                    if (string.IsNullOrEmpty(update))
                    {
                        update = sLanguageTextCol + " = '$" + sTextConfigCol + "'";
                    }
                    else
                    {
                        update += " , " + sLanguageTextCol + " = '$" + sTextConfigCol + "'";
                    }
                }
            }

            return update;
        }

        internal string GetLanguageTableColumnNameAlarmClass(Tuple<string, int> projectLanguage)
        {
            // For example, language A gives TidxTexts_Text.A.
            return this.prefixTable + "_Text" + '.' + projectLanguage.Item1;
        }

        internal string GetLanguageTableColumnNameAlarmClassSign(Tuple<string, int> projectLanguage, int signID)
        {
            // For example, sign 3 of language A gives TidxTexts_Sign3.A; signID is not
            // range-checked here.
            return string.Format("{0}_Sign{1}.{2}", this.prefixTable, signID, projectLanguage.Item1);
        }

        /// <summary>
        /// Returns the same name as GetLanguageDataTableColumnName, so placeholders for alarm class
        /// texts and plain texts match.
        /// </summary>
        internal string GetLanguageDataTableColumnNameAlarmClass(Tuple<string, int> projectLanguage)
        {
            return this.configurationEntryLanguageTextHelper.GetLanguageDataTableColumnName(projectLanguage);
        }

        internal string GetLanguageDataTableColumnNameAlarmClassSign(Tuple<string, int> projectLanguage, int signID)
        {
            return this.configurationEntryLanguageTextHelper.GetLanguageDataTableColumnNameAlarmClassSign(projectLanguage, signID);
        }

        internal void SetConfigurationEntriesAlarmClasses(DataTable dataTable, ConfigurationDictionary configurationDictionary, string invalidInputs, string resourceKey)
        {
            // Hands the whole language list to the helper, which decides for each column what
            // configuration entries to register.
            this.configurationEntryLanguageTextHelper.SetConfigurationEntriesAlarmClasses(this.projectLanguages, dataTable, configurationDictionary, invalidInputs);
        }
    }
}
