using System.Collections.Generic;
using LXD;

namespace FAST.UI.Interfaces
{
    //Class representing load specification file device objects, sub objects, records, sub object, select list (structure inside *.LXD file)
    public interface ILXDDeviceObjectSubObjectRecordSubObjectSelectList
    {
        /// <summary>
        /// NumberSpecified tells whether Number was present in the file, since a byte of 0 cannot
        /// show that.
        /// </summary>
        byte Number { get; set; }
        bool NumberSpecified { get; set; }
        List<LXDDeviceObjectSubObjectRecordSubObjectSelectListSelectText> SelectText { get; set; }
    }
}
