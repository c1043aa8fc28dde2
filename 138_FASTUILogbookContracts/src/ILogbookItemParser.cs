using System;
using System.Globalization;

namespace FAST.UI.Logbook.Contracts
{
    /// <summary>
    /// Turns the raw fields of a logbook record into the values of a logbook entry.
    /// </summary>
    public interface ILogbookItemParser
    {
        CultureInfo SetCultureInfo(CultureInfo cultureInfo);

        string GetInstanceID(ILogbookItem logbookItem, uint logbookFileVersion);

        DateTime GetTimeBaseType(ILogbookItem logbookItem);

        ushort GetCounterBaseType(ILogbookItem logbookItem, uint logbookFileVersion);

        string GetEventId(ILogbookItem logbookItem);

        byte GetTargetGroupBaseType(ILogbookItem logbookItem, uint logbookFileVersion);
    }
}
