/*
 * A structure definition from the config, with its members listed in SampleMembers and turned into
 * shared MemberInfo objects on demand.
 */
using System.Collections.ObjectModel;
using System.Linq;using MelveLor.Browser.Shared;

namespace MelveLor.Sample.Brw
{
    public class SampleStructureInfo
    {
        public string Comment { get; set; }
        /// <summary>
        /// ToStructureInfo does not read this property and uses Member instead.
        /// </summary>
        public MelveLor.Browser.Shared.MemberInfo[] Members { get; set; }
        public string Name { get; set; }
        public bool? OrderByOffset { get; set; }
        public object Reserved { get; set; }
        public Collection<SampleMemberInfo> SampleMembers { get; set; }

        public SampleStructureInfo()
        {
            SampleMembers = new Collection<SampleMemberInfo>();
        }

        public MelveLor.Browser.Shared.MemberInfo[] Member
        {
            get
            {
                var counter = 0;
                // The counter is captured by the lambda and reset on each read, so offsets are
                // list positions, not sizes: three members get offsets 0, 1 and 2 in collection
                // order.
                return SampleMembers.Select(item => { MelveLor.Browser.Shared.MemberInfo structureItem = item.ToMemberInfo(); structureItem.Offset = counter; counter++; return structureItem; }).ToArray();
            }
        }
    }
}
