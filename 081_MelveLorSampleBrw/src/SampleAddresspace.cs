/*
 * Root object deserialized from the config, holding structure definitions, top-level branches and
 * top-level items. The constructor creates empty collections, so sections missing from the config
 * read as empty. Structures and Items build new converted arrays on each read.
 */
using System.Collections.ObjectModel;
using System.Linq;
using MelveLor.Browser.Shared;

namespace MelveLor.Sample.Brw
{
    public class SampleAddresspace
    {
        public Collection<SampleStructureInfo> SampleStructures { get; set; }
        /// <summary>
        /// Typed as IBranch, but Browser casts every entry to SampleBranch.
        /// </summary>
        public Collection<IBranch> SampleBranches { get; set; }
        public Collection<SampleItemInfo> SampleItems { get; set; }

        public StructureInfo[] Structures
        {
            get
            {
                return SampleStructures.Select(str => str.ToStructureInfo()).ToArray();
            }
        }

        public ItemInfo[] Items
        {
            get
            {
                return SampleItems.Select(item => item.ToItemInfo()).ToArray();
            }
        }

        public SampleAddresspace()
        {
            SampleStructures = new Collection<SampleStructureInfo>();
            SampleBranches = new Collection<IBranch>();
            SampleItems = new Collection<SampleItemInfo>();
        }
    }
}
