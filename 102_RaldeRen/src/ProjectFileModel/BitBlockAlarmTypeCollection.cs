/*
 * Collection of bit-block alarm types owned by an AlarmSystem; the caller supplies the property
 * name.
 */
using RaldeRen.ProjectFileModel.Internals;

namespace RaldeRen.ProjectFileModel
{
	public class BitBlockAlarmTypeCollection : HierarchicalCollection<AlarmSystem, BitBlockAlarmType>
	{
		internal BitBlockAlarmTypeCollection(AlarmSystem parent, string collectionPropertyName)
			: base(parent, collectionPropertyName, null)
		{
		}
	}
}
