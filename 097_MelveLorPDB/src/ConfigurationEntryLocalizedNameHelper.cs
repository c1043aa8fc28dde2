using System;
using System.Data;
using MelveLor.PDB.Collections;

namespace MelveLor.PDB
{
   /// <summary>
   /// Names and configuration entries of the per-language name columns of editor tables; the same
   /// columns as the language texts (LanguageText for the development language, else "L" + LCID).
   /// </summary>
   public class ConfigurationEntryLocalizedNameHelper : ConfigurationEntryLanguageTextHelper
   {
      public ConfigurationEntryLocalizedNameHelper(string developmentLCID)
         : base(developmentLCID)
      {
      }

      public ConfigurationEntry SetConfigurationEntries(ConfigurationDictionary configurationDictionary, Tuple<string, int> projectLanguage, DataColumn column, string invalidInputs)
      {
         return SetConfigurationEntries(configurationDictionary, projectLanguage, column, invalidInputs, -1);
      }
   }
}
