/*
 * Contract for one sub object inside an object record of a load specification device: its index
 * and name, its data and parameter types, default, limits, unit and display factor, and its select
 * and bit texts.
 */
using System.Collections.Generic;
using LXD;

namespace FAST.UI.Interfaces
{
    //Class representing load specification file device objects, sub objects, records, sub object(structure inside *.LXD file)
    public interface ILXDDeviceObjectSubObjectRecordSubObject
    {
        LXD.LXDDeviceObjectSubObjectRecordSubObjectAttributes Attributes { get; set; }
        List<LXDDeviceObjectSubObjectRecordSubObjectBitText> BitTextList { get; set; }
        LXD.LXDDeviceObjectSubObjectRecordSubObjectDataType DataType { get; set; }
        LXD.LXDDeviceObjectSubObjectRecordSubObjectDefault Default { get; set; }
        LXD.LXDDeviceObjectSubObjectRecordSubObjectDisplayFactor DisplayFactor { get; set; }
        LXD.LXDDeviceObjectSubObjectRecordSubObjectIPC IPC { get; set; }
        LXD.LXDDeviceObjectSubObjectRecordSubObjectLimits Limits { get; set; }
        LXD.LXDDeviceObjectSubObjectRecordSubObjectName Name { get; set; }
        LXD.LXDDeviceObjectSubObjectRecordSubObjectParameterType ParameterType { get; set; }
        /// <summary>
        /// Its Number is paired with NumberSpecified, the XML serializer pattern for an optional
        /// value-type field.
        /// </summary>
        LXD.LXDDeviceObjectSubObjectRecordSubObjectSelectList SelectList { get; set; }
        /// <summary>
        /// Position of this sub object within its record, limited by byte to 0 through 255.
        /// </summary>
        byte SubIndex { get; set; }
        LXD.LXDDeviceObjectSubObjectRecordSubObjectUnit Unit { get; set; }
    }
}
