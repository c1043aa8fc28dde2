/*
 * Holds two user options stored under the Settings section of Program.Configuration. The private
 * constructor leaves Read as the way to obtain an instance, and Read passes false as the default
 * for each option. Write stores both options and then saves the configuration.
 */
using System.Data.Odbc;
using System.IO.Compression;
using System.Xml.Schema;

using RaldeRen.Tools;

namespace RaldeRen.TextImExport
{
	class Settings
	{
		Settings()
		{
		}

		public bool TreatSourceLanguageAsTargetLanguage { get; set; }

		public bool UseTranslationMemory { get; set; }

		public static Settings Read()
		{
			var settings = new Settings
				{
					TreatSourceLanguageAsTargetLanguage = Program.Configuration.GetValue<bool>("Settings", "TreatSourceLanguageAsTargetLanguage", false),
					UseTranslationMemory = Program.Configuration.GetValue<bool>("Settings", "UseTranslationMemory", false)
				};

			return settings;
		}

		public void Write()
		{
			Program.Configuration.SetValue<bool>("Settings", "TreatSourceLanguageAsTargetLanguage", this.TreatSourceLanguageAsTargetLanguage);
			Program.Configuration.SetValue<bool>("Settings", "UseTranslationMemory", this.UseTranslationMemory);
			Program.Configuration.Save();
		}
	}
}
