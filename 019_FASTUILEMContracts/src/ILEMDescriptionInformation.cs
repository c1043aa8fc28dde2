/*
 * Contract for document metadata: a version string, a creation time, an identifier and one nested
 * modification record.
 */
namespace FAST.UI.LEM.Contracts
{
    using System.Xml.Serialization;
    using System;

    public interface ILEMDescriptionInformation
    {
        LEM.LEMDescriptionInformationModification Modification { get; set; }

        string DocumentVersion { get; set; }

        DateTime Creation { get; set; }

        string PDBID { get; set; }
    }
}
