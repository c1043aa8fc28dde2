/*
 * Collection of value alarm types owned by an AlarmSystem; the caller supplies the property name.
 */
using RaldeRen.ProjectFileModel.Internals;

namespace RaldeRen.ProjectFileModel
{
	public class ValueAlarmTypeCollection : HierarchicalCollection<AlarmSystem, ValueAlarmType>
	{
		internal ValueAlarmTypeCollection(AlarmSystem parent, string collectionPropertyName)
			: base(parent, collectionPropertyName, null)
		{
		}
	}
}
