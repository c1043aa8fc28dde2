/*
 * Node tree of SettingsEntry leaves, registered under the name "Settings" in a SettingsSystem.
 */
namespace RaldeRen.ProjectFileModel
{
	using Internals;

	public class SettingsEntryCollection : HierarchicalNodeCollection<SettingsSystem, Node, SettingsEntry>
	{
		public SettingsEntryCollection( SettingsSystem settings )
			: base( settings, "Settings" )
		{
		}
	}
}
