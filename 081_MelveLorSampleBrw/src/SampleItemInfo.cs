/*
 * One browsable item as read from the config. Browser rewrites the Alias of nested items to a
 * dotted branch path.
 */
using MelveLor.Browser.Shared;

namespace MelveLor.Sample.Brw
{
    public class SampleItemInfo
    {
        public AccessRights AccessRight { get; set; }
        public string Alias { get; set; }
        public string Comment { get; set; }
        public EvbevioDataTypes DataType { get; set; }
        public string DisplayName { get; set; }
        public string ItemID { get; set; }
        public string StructureName { get; set; }
    }
}
