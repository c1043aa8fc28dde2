namespace RaldeRen.ProjectCompare.Model
{
	/// <summary>
	/// Defines whether alarm, event or texts shall be compared/merged.
	/// </summary>
	public enum TextCompareMode
	{
		/// <summary>
		/// Texts shall not be compared.
		/// </summary>
		None,
		/// <summary>
		/// Use this mode to compare the development language and the texts in it but not the translations in other languages.
		/// </summary>
		DevelopmentLanguage,
		/// <summary>
		/// Use this mode to compare the texts in all languages.
		/// </summary>
		All
	}
}
