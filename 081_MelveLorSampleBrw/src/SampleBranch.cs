/*
 * A named node of the browse tree filled from the config, holding child branches and items. The
 * constructor starts both collections empty, and Branches and Items build new arrays on each read.
 */
using System.Collections.ObjectModel;
using MelveLor.Browser.Shared;
using System.Linq;

namespace MelveLor.Sample.Brw
{
    public class SampleBranch : MelveLor.Browser.Shared.IBranch
    {
        public Collection<IBranch> SampleBranches { get; set; }
        public Collection<SampleItemInfo> SampleItems { get; set; }

        /// <summary>
        /// Browser joins names with "." to build the aliases of nested items.
        /// </summary>
        public string Name { get; set; }

        public SampleBranch()
        {
            SampleBranches = new Collection<IBranch>();
            SampleItems = new Collection<SampleItemInfo>();
        }

        public IBranch[] Branches
        {
            get
            {
                return SampleBranches.ToArray();
            }
        }

        public ItemInfo[] Items
        {
            get
            {
                return SampleItems.Select(item => item.ToItemInfo()).ToArray();
            }
        }
    }
}
