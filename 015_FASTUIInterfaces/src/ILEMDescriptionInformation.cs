using System;

namespace FAST.UI.Interfaces
{
    //Class representing load event file descrption information (structure inside *.lem file)
    public interface ILEMDescriptionInformation
    {
        /// <summary>
        /// Creation time of the file, kept apart from the Modification record.
        /// </summary>
        DateTime Creation { get; set; }
        string DocumentVersion { get; set; }
        LEM.LEMDescriptionInformationModification Modification { get; set; }
        string PDBID { get; set; }
    }
}
