/*
 * Contract for the document root, typed directly to the nested classes of LEM, so any implementer
 * shares those concrete description and component types.
 */
namespace FAST.UI.LEM.Contracts
{
    using System.Xml.Serialization;

    public interface ILEM
    {
        System.Collections.Generic.List<LEM.LEMComponent> Component { get; set; }

        LEM.LEMDescriptionInformation DescriptionInformation { get; set; }

        string Lang { get; set; }

        decimal SchemaVersion { get; set; }
    }
}
