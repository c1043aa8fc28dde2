/*
 * Keeps alarm instances keyed by their definition's full name, gives each one inserted with Id 0
 * an Id derived from its insertion index, and maps Ids back to indices.
 */
using System.Collections.ObjectModel;

using RaldeRen.ProjectFileModel.Internals;
using RaldeRen.Runtime.AlarmServer.Internals;
using RaldeRen.Runtime.Internals.Extensions;

namespace RaldeRen.Runtime.AlarmServer;
internal class FlatAlarmInstanceList : KeyedCollection<string, AlarmInstance>
{
    protected override string GetKeyForItem(AlarmInstance item) => item.AlarmDefinition.GetFullName();

    public bool TryGetIndex(uint alarmId, out int alarmIndex)
    {
        // With unchecked wrapping this undoes the Id formula, so index 1 becomes Id 2147483648,
        // which comes back as 1.
        alarmIndex = (int)alarmId - int.MaxValue;

        return this.IsInRange(alarmIndex);
    }

    protected override void InsertItem(int index, AlarmInstance item)
    {
        // A non-zero Id is kept as given.
        if (item.Id == 0)
        {
            item.Id = (uint)(index + int.MaxValue);
        }
        base.InsertItem(index, item);
    }
}
