using System;

namespace RaldeRen.ProjectFileModel
{
	/// <summary>
	/// This attribute is used to control the Parsing/Writing of the Xml Project Files.
	/// It's up to the ProjectFileParser how it's used.
	/// IsBackReference: TRUE: the reference must be saved. Default: circular refereces. Writing a project file from the internal object model with circular references it's not possible without reference Saving
	/// </summary>
	public class ParserInfoAttribute : Attribute
	{
		/// <summary>
		/// WriteOrder of -1 marks that no explicit order is set.
		/// </summary>
		public ParserInfoAttribute()
		{
			IsBackReference = false;
			WriteOrder = -1;
		}

		public bool IsBackReference { get; set; }

		public int WriteOrder { get; set; }
	}
}
