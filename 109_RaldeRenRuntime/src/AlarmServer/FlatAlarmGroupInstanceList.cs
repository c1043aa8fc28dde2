/*
 * Holds alarm group instances keyed by the group's full name; a group inserted without an id gets
 * one derived from its insertion index.
 */
using RaldeRen.Runtime.AlarmServer.Internals;
using RaldeRen.ProjectFileModel.Internals;
using RaldeRen.Runtime.Internals.Extensions;
using System.Collections.ObjectModel;

namespace RaldeRen.Runtime.AlarmServer
{
	internal class FlatAlarmGroupInstanceList : KeyedCollection<string, AlarmGroupInstance>
	{
		protected override string GetKeyForItem(AlarmGroupInstance item)
		{
			return item.GroupDefinition.GetFullName();
		}

		protected override void InsertItem(int index, AlarmGroupInstance item)
		{
			// An id that is already set is kept; only 0 counts as unassigned.
			if (item.Id == 0)
				item.Id = index.IndexToId();

			base.InsertItem(index, item);
		}
	}
}
