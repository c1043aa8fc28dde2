/*
 * Data classes for an LEM record and its LEMEntry, made up only of settable properties with no
 * logic or checks.
 */
namespace FAST.UI.Service
{
    public class LEM
    {
        public string Name { get; set; }
        public uint Layer { get; set; }
        /// <summary>
        /// InstanceId is signed, while the other numeric fields are uint.
        /// </summary>
        public int InstanceId { get; set; }

        public uint TextRefId { get; set; }
        public uint EventId { get; set; }
        public uint EventTextRefId { get; set; }
        public uint ActHighestSeverity { get; set; }
        public uint CmpInfo { get; set; }

        /// <summary>
        /// EventId and EventTextRefId exist both on LEM and on Entry, and nothing here keeps the
        /// two copies equal.
        /// </summary>
        public LEMEntry Entry { get; set; }
    }

    public class LEMEntry
    {
        public uint EventId { get; set; }
        public uint EventTextRefId { get; set; }
        public uint EventState { get; set; }
        public uint Severity { get; set; }
        public uint TargetGroup { get; set; }
        public uint Priority { get; set; }
        public uint Control { get; set; }
    }
}
