/*
 * One structure member from the config. When it is converted to MemberInfo, its Offset is set from
 * its position.
 */
using MelveLor.Browser.Shared;

namespace MelveLor.Sample.Brw
{
    public class SampleMemberInfo
    {
        public string Alias { get; set; }
        public string Comment { get; set; }
        public EvbevioDataTypes DataType { get; set; }
        public string MemberID { get; set; }
        public string StructureName { get; set; }
    }
}
