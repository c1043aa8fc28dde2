/*
 * Takes its parent as object, since AlarmGroup passes itself; both name selectors return
 * "AlarmGroups", so the name never depends on the parent.
 */
using RaldeRen.ProjectFileModel.Internals;

namespace RaldeRen.ProjectFileModel
{
	public class AlarmGroupCollection : HierarchicalGroupCollection<AlarmSystem, AlarmGroup>
	{
		internal AlarmGroupCollection(object parent)
			: base(parent, alaSys => "AlarmGroups", alaGrp => "AlarmGroups", null)
		{
		}
	}
}
