using System.Collections.Generic;
using LEM;

namespace FAST.UI.Interfaces
{
    //Class representing load event file components (structure inside *.LEM file)
    public interface ILEMComponent
    {
        /// <summary>
        /// byte keeps the highest severity in the range 0 to 255.
        /// </summary>
        byte ActHighestSeverity { get; set; }
        string CmpInfo { get; set; }
        /// <summary>
        /// Entries hold the events raised for this component.
        /// </summary>
        List<LEM.LEMComponentEntry> Entry { get; set; }
        string InstanceId { get; set; }
        byte Layer { get; set; }
        string Name { get; set; }
        string TextRefId { get; set; }
    }
}
