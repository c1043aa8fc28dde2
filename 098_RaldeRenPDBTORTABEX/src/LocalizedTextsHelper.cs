/*
 * Adds one text column per project language to a table and fills it from a configuration
 * dictionary. Column names and filling are passed on to a ConfigurationEntryLanguageTextHelper
 * that is built with the development LCID. The language list given to the constructor decides
 * which columns SetConfigurationEntries creates. Alarm classes take their own path, which passes
 * the whole list, the table and the dictionary on to the inner helper in one call.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using MelveLor.PDB;
using MelveLor.PDB.Collections;

namespace RaldeRen.PDB.TORTABEX
{
	internal class LocalizedTextsHelper
	{
		private string prefixDataTable = "LanguageText"; // Prafix für Sprach-Spalten im TORTABEX
		/// <summary>
		/// Pairs of a string and an int, one pair for each language, which both fill methods loop
		/// over or pass on.
		/// </summary>
		private List<Tuple<string, int>> projectLanguages;
		private ConfigurationEntryLanguageTextHelper configurationEntryLanguageTextHelper;

		internal LocalizedTextsHelper(List<Tuple<string, int>> projectLanguages, string developmentLCID)
		{
			this.configurationEntryLanguageTextHelper = new ConfigurationEntryLanguageTextHelper(developmentLCID);
			this.projectLanguages = projectLanguages;
		}

		internal string GetLanguageDataTableColumnName(Tuple<string, int> projectLanguage)
		{
			return configurationEntryLanguageTextHelper.GetLanguageDataTableColumnName(projectLanguage);
		}

		internal void SetConfigurationEntries(DataTable dataTable, ConfigurationDictionary configurationDictionary, string invalidInputs = null)
		{
			foreach (var projectLanguage in projectLanguages)
			{
				var columnName = GetLanguageDataTableColumnName(projectLanguage);
				// Languages whose column already exists are skipped entirely, so calling this a
				// second time neither adds a duplicate column nor refills the existing one.
				if (!dataTable.Columns.Contains(columnName))
				{
					// This resolves to the generic Add extension with T as string, which gives a
					// non-unique string column whose default is "".
					dataTable.Columns.Add(columnName, "");
					configurationEntryLanguageTextHelper.SetConfigurationEntries(configurationDictionary, projectLanguage, dataTable.Columns[columnName], invalidInputs, -1);
				}
			}
		}

		// AlarmClasses sind nur im VAC gepflegt.
		// Das TORTABEX liefert zu jeder Cultur nur den DevelopmentText. Der Rest kommt aus VAC.
		// VAC ist ausgeschlossen wenn sich Texte aus TORTABEX ad hoc geändert haben oder eben aus VAC entstehen.
		internal string GetLanguageDataTableColumnNameAlarmClass(Tuple<string, int> projectLanguage)
		{
			// This makes the same call as GetLanguageDataTableColumnName, so both return the same
			// name for a given language.
			return configurationEntryLanguageTextHelper.GetLanguageDataTableColumnName(projectLanguage);
		}

		internal string GetLanguageDataTableColumnNameAlarmClassSign(Tuple<string, int> projectLanguage, int signID)
		{
			return configurationEntryLanguageTextHelper.GetLanguageDataTableColumnNameAlarmClassSign(projectLanguage, signID);
		}

		internal void SetConfigurationEntriesAlarmClasses(DataTable dataTable, ConfigurationDictionary configurationDictionary, string invalidInputs = null)
		{										
			// Unlike SetConfigurationEntries, this method does no Contains check of its own and
			// passes the whole language list in one call.
			configurationEntryLanguageTextHelper.SetConfigurationEntriesAlarmClasses(projectLanguages, dataTable, configurationDictionary, invalidInputs, 5);
		}
	}
}
