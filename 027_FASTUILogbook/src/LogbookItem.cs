/*
 * Plain data holders that LogbookReader fills field by field from each record, keeping every
 * parameter as a type tag plus raw bytes.
 */
using System.Collections.Generic;
using FAST.UI.Logbook.Contracts;

namespace FAST.UI.Logbook
{
    /// <summary>
    /// One record of the logbook file, as LogbookReader reads it.
    /// </summary>
    public class LogbookItem : ILogbookItem
    {
        public uint EntryNumber { get; set; }
        public ulong TimeStamp { get; set; }
        public uint InstanceId { get; set; }
        public ushort Counter { get; set; }
        public ushort TextListId { get; set; }
        public ushort EventId { get; set; }
        public byte Severity { get; set; }
        public ushort Layer { get; set; }
        public byte TargetGroup { get; set; }
        /// <summary>
        /// Starts empty, so the reader adds parameters directly. A record with zero parameters
        /// keeps it empty.
        /// </summary>
        public IList<ILogbookParameter> Parameters { get; set; } = new List<ILogbookParameter>();
    }

    public class LogbookParameter : ILogbookParameter
    {
        /// <summary>
        /// The reader passes exactly the declared size, at most 255 bytes.
        /// </summary>
        public LogbookParameter(ParameterDataType dataType, byte[] value)
        {
            DataType = dataType;
            Value = value;
        }

        public ParameterDataType DataType { get; }
        public byte[] Value { get; }
    }
}
