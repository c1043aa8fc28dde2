using System;

namespace FAST.UI.Interfaces
{
    //Class representing load mapping file description information (structure inside *.LMH file)
    public interface ILMHDescriptionInformation
    {
        /// <summary>
        /// Creation time of the mapping file.
        /// </summary>
        DateTime Creation { get; set; }
        string DocumentVersion { get; set; }

        LMH.LMHDescriptionInformationModification Modification { get; set; }
        string PDBID { get; set; }
    }
}
