/*
 * Holds the settings for one export run: file, format, languages, text selection and filters. The
 * writers read these settings while they filter and lay out texts. ToString lists every setting.
 */
using System.Collections.Generic;
using System.Text;
using RaldeRen.Tools;

namespace RaldeRen.TextImExport
{
	internal class ExportParameters
	{
		#region Properties
		public string FileName { get; set; }

		public ExportSelection TextSelection { get; set; }

		public Language SourceLanguage { get; set; }

		public LanguageCollection TargetLanguages { get; } = new LanguageCollection();

		public LanguageCollection AdditionalLanguages { get; } = new LanguageCollection();

		public FileTypeImExport FileType { get; set; }

		/// <summary>
		/// True gives one output per target language and false puts all target languages into one
		/// output. This switch changes both the text filter and the column layout.
		/// </summary>
		public bool MultiFiles { get; set; }

		public ColumnNameType ColumnNameType { get; set; }

		public LanguagePlaceholderType LanguagePlaceholderType { get; set; }

		/// <summary>
		/// ExportConditionsApply compares these names with each text's Path. An empty list
		/// therefore lets no text through.
		/// </summary>
		public List<string> SelectedTextGroupNames { get; set; } = new List<string>();

		public bool FlattenHierarchy { get; set; }

		/// <summary>
		/// Defaults to true, which keeps texts without a source-language string out of the export.
		/// </summary>
		public bool SourceNotEmpty { get; set; } = true;
		#endregion

		#region Public Methods
		/// <summary>
		/// Each setting gets a tab-indented "Name = value" line, separated by CRLF, with no break
		/// after the last one.
		/// </summary>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendFormat("\tAdditionalLanguages = {0}\r\n", AdditionalLanguages);
			sb.AppendFormat("\tColumnNameType = {0}\r\n", ColumnNameType);
			sb.AppendFormat("\tFileName = {0}\r\n", FileName);
			sb.AppendFormat("\tFileType = {0}\r\n", FileType);
			sb.AppendFormat("\tFlattenHierarchy = {0}\r\n", FlattenHierarchy);
			sb.AppendFormat("\tLanguagePlaceholderType = {0}\r\n", LanguagePlaceholderType);
			sb.AppendFormat("\tMultiFiles = {0}\r\n", MultiFiles);
			sb.AppendFormat("\tSelectedTextGroupNames = {0}\r\n", string.Join("; ", SelectedTextGroupNames));
			sb.AppendFormat("\tSourceLanguage = {0}\r\n", SourceLanguage);
			sb.AppendFormat("\tTargetLanguages = {0}\r\n", TargetLanguages);
			sb.AppendFormat("\tTextSelection = {0}", TextSelection);
			return sb.ToString();
		}
		#endregion
	}
}
