using System.Collections.Generic;
using LEM;

namespace FAST.UI.Interfaces
{
    //Full class representing complete load event file (*.lem)
    public interface ILEM
    {
        /// <summary>
        /// Whole content of a load event file; Lang and SchemaVersion mirror the file's root
        /// attributes.
        /// </summary>
        List<LEM.LEMComponent> Component { get; set; }
        LEM.LEMDescriptionInformation DescriptionInformation { get; set; }
        string Lang { get; set; }
        decimal SchemaVersion { get; set; }
    }
}
