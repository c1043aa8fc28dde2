/*
 * Contract for one component record whose short property names map to longer XML element names.
 * LEM.LEMComponent repeats each mapping on its own properties, so a rename has to be made in both
 * places to stay in step.
 */
namespace FAST.UI.LEM.Contracts
{
    using System.Xml.Serialization;

    public interface ILEMComponent
    {
        [XmlElement("ActHighestSeverity")]
        byte AHS { get; set; }

        [XmlElement("EventTimeStampLow")]
        uint ETSL { get; set; }

        [XmlElement("EventTimeStampHigh")]
        uint ETSH { get; set; }

        [XmlElement("EventId")]
        ushort EID { get; set; }

        [XmlElement("CmpInfo")]
        string CI { get; set; }

        [XmlElement("Entry")]
        System.Collections.Generic.List<LEM.LEMComponentEntry> E { get; set; }

        [XmlElement("InstanceId")]
        string IID { get; set; }

        [XmlElement("Layer")]
        byte L { get; set; }

        [XmlElement("Name")]
        string N { get; set; }

        [XmlElement("TextRefId")]
        string TRID { get; set; }

        [XmlElement("EventTextRefId")]
        ushort ETRID { get; set; }
    }
}
