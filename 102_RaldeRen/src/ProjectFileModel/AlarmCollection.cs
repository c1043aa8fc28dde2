/*
 * Collection of alarms owned by an AlarmGroup, under the property name "Alarms".
 */
using RaldeRen.ProjectFileModel.Internals;

namespace RaldeRen.ProjectFileModel
{
	public class AlarmCollection : HierarchicalCollection<AlarmGroup, Alarm>
	{
		internal AlarmCollection(AlarmGroup parent)
			: base(parent, "Alarms", null)
		{
		}
	}
}
