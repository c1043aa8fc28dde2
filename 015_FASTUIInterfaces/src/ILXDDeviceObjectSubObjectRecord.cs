using System.Collections.Generic;
using LXD;

namespace FAST.UI.Interfaces
{
    //Class representing load specification file device objects, sub objects, records (structure inside *.LXD file)
    public interface ILXDDeviceObjectSubObjectRecord
    {
        /// <summary>
        /// NumberSpecified tells whether Number was present, since a byte alone cannot show that 0
        /// means missing.
        /// </summary>
        byte Number { get; set; }
        bool NumberSpecified { get; set; }
        List<LXDDeviceObjectSubObjectRecordSubObject> SubObject { get; set; }
        /// <summary>
        /// The name given to sub object zero is kept apart from the SubObject list.
        /// </summary>
        LXDDeviceObjectSubObjectRecordSubObjectZeroName SubObjectZeroName { get; set; }
    }
}
