/*
 * Groups of TextGroup items under a LanguageSystem; both naming callbacks return the constant
 * "TextGroups".
 */
namespace RaldeRen.ProjectFileModel
{
	using RaldeRen.ProjectFileModel.Internals;

	public class TextGroupCollection : HierarchicalGroupCollection<LanguageSystem, TextGroup>
	{
		public TextGroupCollection( object parent )
			: base(
				parent,
				( lngSys ) => "TextGroups",
				( txtGrp ) => "TextGroups"
				  )
		{
		}
	}
}
