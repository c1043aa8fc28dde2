/*
 * Settings leaf holding an untyped Value and a Comment.
 */
namespace RaldeRen.ProjectFileModel
{
	using Internals;

	public class SettingsEntry : TreeItemBase<SettingsSystem>
	{
		public object Value { get; set; }
		public string Comment { get; set; }
	}
}
