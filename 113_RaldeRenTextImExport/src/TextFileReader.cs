/*
 * Reads the same tab-separated layout from the import file, detecting its encoding from byte order
 * marks.
 */
using System.IO;

namespace RaldeRen.TextImExport
{
	internal class TextFileReader : TextDataReader
	{
		public TextFileReader(ImportFile importFile) : base(importFile) { }

		public override void Open()
		{
			TextReader = new StreamReader(this.ImportFile.FileName, true);
		}
	}
}
