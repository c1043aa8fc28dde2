using System;
using System.Collections.Generic;

namespace FAST.UI.Logbook.Contracts
{
    /// <summary>
    /// One logbook entry as published to the HMI (short JSON names).
    /// </summary>
    public interface ILogbookEntry
    {
        /// <summary>Time stamp.</summary>
        DateTime T { get; set; }
        /// <summary>Component id (counter).</summary>
        ushort C { get; set; }
        /// <summary>Target group.</summary>
        byte TG { get; set; }
        /// <summary>Event id, "0x" + text list id + event number in hex.</summary>
        string E { get; set; }
        /// <summary>Instance id of the component.</summary>
        string ID { get; set; }
        /// <summary>Error text with its parameters filled in.</summary>
        string ET { get; set; }
        /// <summary>Severity.</summary>
        byte S { get; set; }
        /// <summary>Layer.</summary>
        ushort L { get; set; }
        /// <summary>Entry number.</summary>
        uint NR { get; set; }
        /// <summary>Parameters of the record.</summary>
        IList<ILogbookParameter> P { get; set; }
        /// <summary>Text list id.</summary>
        ushort TLID { get; set; }
    }

    public class LogbookEntry : ILogbookEntry
    {
        public DateTime T { get; set; }
        public ushort C { get; set; }
        public byte TG { get; set; }
        public string E { get; set; }
        public string ID { get; set; }
        public string ET { get; set; }
        public byte S { get; set; }
        public ushort L { get; set; }
        public uint NR { get; set; }
        public IList<ILogbookParameter> P { get; set; }
        public ushort TLID { get; set; }
    }
}
