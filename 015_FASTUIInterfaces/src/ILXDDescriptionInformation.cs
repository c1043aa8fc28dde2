using System;

namespace FAST.UI.Interfaces
{
    //Class representing load specification file description information (structure inside *.LXD file)
    public interface ILXDDescriptionInformation
    {
        DateTime Creation { get; set; }
        string DocumentVersion { get; set; }
        LXD.LXDDescriptionInformationModification Modification { get; set; }
        string PDBID { get; set; }
    }
}
