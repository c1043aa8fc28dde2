/*
 * Collection of alarm classes owned by an AlarmSystem, under the property name "AlarmClasses".
 */
using RaldeRen.ProjectFileModel.Internals;

namespace RaldeRen.ProjectFileModel
{
	public class AlarmClassCollection : HierarchicalCollection<AlarmSystem, AlarmClass>
	{
		internal AlarmClassCollection(AlarmSystem parent)
			: base(parent, "AlarmClasses", null)
		{
		}
	}
}
