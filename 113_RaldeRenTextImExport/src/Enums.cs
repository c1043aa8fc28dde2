namespace RaldeRen.TextImExport
{
	/// <summary>
	/// What the command line asks for (first argument).
	/// </summary>
	enum CommandLineCommand
	{
		Unknown, Open, Export, Import, Help
	}

	/// <summary>
	/// The kinds of files texts are exported to or imported from.
	/// </summary>
	enum FileTypeImExport
	{
		ExcelX, Excel, Text, Xliff, Clipboard
	}

	/// <summary>
	/// Which texts an export takes.
	/// </summary>
	enum ExportSelection
	{
		AllTexts, EmptyTexts, UseTmx
	}

	/// <summary>
	/// Which texts an import overwrites.
	/// </summary>
	enum ImportSelection
	{
		AllTexts, EmptyTexts
	}

	/// <summary>
	/// How the language columns of an export are named: by "L" and LCID, or as source and target.
	/// </summary>
	enum ColumnNameType
	{
		Llcid, SourceTarget
	}
}
