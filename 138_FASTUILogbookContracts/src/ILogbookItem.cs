using System.Collections.Generic;

namespace FAST.UI.Logbook.Contracts
{
    /// <summary>
    /// One record of the logbook file as read; ILogbookItemParser turns the raw fields into the
    /// values of a logbook entry.
    /// </summary>
    public interface ILogbookItem
    {
        uint EntryNumber { get; }
        /// <summary>Milliseconds since 1970-01-01 UTC.</summary>
        ulong TimeStamp { get; }
        uint InstanceId { get; }
        ushort Counter { get; }
        ushort TextListId { get; }
        ushort EventId { get; }
        byte Severity { get; }
        ushort Layer { get; }
        byte TargetGroup { get; }
        IList<ILogbookParameter> Parameters { get; }
    }
}
