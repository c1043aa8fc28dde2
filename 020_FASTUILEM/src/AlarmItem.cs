/*
 * Holds an event identifier and a timestamp, defaulting to an empty id and the Unix epoch in UTC.
 */
using System;

namespace FAST.UI.LEM
{
    public class AlarmItem
    {
        public AlarmItem()
        {
            this.EventId = "";
            this.DateTimeStamp = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        }
        public string EventId { get; set; }
        public DateTime DateTimeStamp { get; set; }
    }
}
