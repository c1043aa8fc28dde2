/*
 * Font definition owned by a LanguageSystem, with a default face of Tahoma, a size of 8.25 and all
 * style flags false.
 */
namespace RaldeRen.ProjectFileModel
{
	using Internals;

	public class FontType : ItemDefinitionBase<LanguageSystem>
	{
		public FontType()
		{
			FontName = "Tahoma";
			Size = 8.25F;
		}

		private string name;
		public string Name
		{
			get { return this.name; }
			set
			{
				// The old name is read through GetName before assignment, so NameHasChanged
				// receives the previous value.
				var oldName = GetName();
				this.name = value;
				this.NameHasChanged( oldName );
			}
		}

		public string FontName { get; set; }

		public float Size { get; set; }

		public bool Bold { get; set; }

		public bool Strikeout { get; set; }

		public bool Underline { get; set; }

		public bool Italic { get; set; }

		public override string GetName() => Name;
	}
}
