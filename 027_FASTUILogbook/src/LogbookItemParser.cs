using System;
using System.Globalization;
using FAST.UI.Logbook.Contracts;

namespace FAST.UI.Logbook
{
    /// <summary>
    /// Turns the raw fields of a logbook record (file version 1, see LogbookReader) into the values
    /// of a logbook entry.
    /// </summary>
    public class LogbookItemParser : ILogbookItemParser
    {
        private CultureInfo _cultureInfo = CultureInfo.CurrentCulture;

        public CultureInfo SetCultureInfo(CultureInfo cultureInfo)
        {
            _cultureInfo = cultureInfo ?? CultureInfo.CurrentCulture;
            return _cultureInfo;
        }

        /// <summary>
        /// The LMH instance id, written like the InstanceID of the LMH views: "0x" and hex digits.
        /// </summary>
        public string GetInstanceID(ILogbookItem logbookItem, uint logbookFileVersion)
        {
            return string.Format(_cultureInfo, "0x{0:x}", logbookItem.InstanceId);
        }

        public DateTime GetTimeBaseType(ILogbookItem logbookItem)
        {
            return DateTimeOffset.FromUnixTimeMilliseconds((long)logbookItem.TimeStamp).UtcDateTime;
        }

        public ushort GetCounterBaseType(ILogbookItem logbookItem, uint logbookFileVersion)
        {
            return logbookItem.Counter;
        }

        /// <summary>
        /// "0x" + text list id + event number as four hex digits, the form the current alarms use
        /// to find their logbook entry (text reference id 0x2a02 and EID 0x0005 give "0x2a020005").
        /// </summary>
        public string GetEventId(ILogbookItem logbookItem)
        {
            return string.Format(_cultureInfo, "0x{0:x}{1:x4}", logbookItem.TextListId, logbookItem.EventId);
        }

        public byte GetTargetGroupBaseType(ILogbookItem logbookItem, uint logbookFileVersion)
        {
            return logbookItem.TargetGroup;
        }
    }
}
