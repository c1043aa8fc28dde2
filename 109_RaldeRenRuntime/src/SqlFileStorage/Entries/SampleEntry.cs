/*
 * Holds one trend sample row: a timestamp, a 64-bit value and a state, linked to its trend.
 */
using System;

namespace RaldeRen.Runtime.SqlFileStorage.Entries
{
    internal class SampleEntry
    {
        public const string TableName = "SampleEntries";

        public int Id { get; set; }

        public Int64 Timestamp { get; set; }

        public Int64 Value { get; set; }

        public int State { get; set; }

        public TrendEntry Trend { get; set; }
    }
}
