namespace FAST.UI.Interfaces
{
    //Class representing load specification file device objects, sub objects, records, sub objects, select list , select text (structure inside *.LXD file)
    public interface ILXDDeviceObjectSubObjectRecordSubObjectSelectListSelectText
    {
        /// <summary>
        /// A selectable text entry; RID, Value and Value1 are all strings.
        /// </summary>
        string RID { get; set; }
        string Value { get; set; }
        string Value1 { get; set; }
    }
}
