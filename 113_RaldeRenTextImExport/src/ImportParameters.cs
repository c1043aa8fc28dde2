/*
 * Options for one import run: which target languages to write, which texts may be overwritten, and
 * whether source texts and @-parameters are checked. Both checks are on by default. ToString lists
 * each option on its own tab-indented line.
 */
using System.Text;
using RaldeRen.Tools;

namespace RaldeRen.TextImExport
{
	internal class ImportParameters
	{
		public bool CheckOnIdenticalSourceLanguage { get; set; } = true;
		public bool CheckTextParameters { get; set; } = true;
		public LanguageCollection TargetLanguages { get; set; } = new LanguageCollection();
		public ImportSelection TextSelection { get; set; }

		public override string ToString()
		{
			var sb = new StringBuilder();
			sb.AppendFormat("\tCheckOnIdenticalSourceLanguage = {0}\r\n", CheckOnIdenticalSourceLanguage);
			sb.AppendFormat("\tCheckTextParameters = {0}\r\n", CheckTextParameters);
			sb.AppendFormat("\tTargetLanguages = {0}\r\n", TargetLanguages);
			sb.AppendFormat("\tTextSelection = {0}", TextSelection);
			return sb.ToString();
		}
	}
}
