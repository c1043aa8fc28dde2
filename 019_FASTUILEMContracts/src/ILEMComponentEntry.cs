/*
 * Contract for one entry inside a component. EID is a string here, although ILEMComponent types
 * its EID as ushort, and five of the codes are bytes limited to 0–255.
 */
namespace FAST.UI.LEM.Contracts
{
    using System.Xml.Serialization;

    public interface ILEMComponentEntry
    {
        [XmlElement("Control")]
        byte C { get; set; }

        [XmlElement("EventId")]
        string EID { get; set; }

        [XmlElement("EventState")]
        byte ES { get; set; }

        [XmlElement("EventTextRefId")]
        ushort ETRID { get; set; }

        [XmlElement("Priority")]
        byte P { get; set; }

        [XmlElement("Severity")]
        byte S { get; set; }

        [XmlElement("TargetGroup")]
        byte TG { get; set; }
    }
}
