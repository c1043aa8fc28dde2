using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using MelveLor.PDB;
using MelveLor.PDB.Collections;

namespace RaldeRen.PDB.TORTABEX
{
    /// <summary>
    /// Counterpart of LocalizedTextsHelper for localized names: one name column per project
    /// language, filled from stored configuration entries.
    /// </summary>
    internal class LocalizedNameHelper
    {
        private string prefixDataTable = "LanguageText"; // Prafix für Sprach-Spalten im TORTABEX
        private List<Tuple<string, int>> projectLanguages;
        private ConfigurationEntryLocalizedNameHelper configurationEntryLocalizedNameHelper;

        internal LocalizedNameHelper(List<Tuple<string, int>> projectLanguages, string developmentLCID)
		{
			this.configurationEntryLocalizedNameHelper = new ConfigurationEntryLocalizedNameHelper(developmentLCID);
			this.projectLanguages = projectLanguages;
		}

		internal string GetLanguageDataTableColumnName(Tuple<string, int> projectLanguage)
		{
			return configurationEntryLocalizedNameHelper.GetLanguageDataTableColumnName(projectLanguage);
		}

		internal void SetConfigurationEntries(DataTable dataTable, ConfigurationDictionary configurationDictionary, string invalidInputs = null)
		{
			foreach (var projectLanguage in projectLanguages)
			{
				var columnName = GetLanguageDataTableColumnName(projectLanguage);
				// A column that already exists is neither replaced nor refilled, so calling this
				// twice leaves the first result in place.
				if (!dataTable.Columns.Contains(columnName))
				{
					dataTable.Columns.Add(columnName, "");
					configurationEntryLocalizedNameHelper.SetConfigurationEntries(configurationDictionary, projectLanguage, dataTable.Columns[columnName], invalidInputs);
				}
			}
		}

		// AlarmClasses sind nur im VAC gepflegt.
		// Das TORTABEX liefert zu jeder Cultur nur den DevelopmentText. Der Rest kommt aus VAC.
		// VAC ist ausgeschlossen wenn sich Texte aus TORTABEX ad hoc geändert haben oder eben aus VAC entstehen.
		internal string GetLanguageDataTableColumnNameAlarmClass(Tuple<string, int> projectLanguage)
		{
			// Uses the same column naming as GetLanguageDataTableColumnName, so both return the
			// same name for a language.
			return configurationEntryLocalizedNameHelper.GetLanguageDataTableColumnName(projectLanguage);
		}
	}
}
