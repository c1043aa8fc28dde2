using System.Collections.ObjectModel;

namespace Parser.Sample.SampleData
{
    /// <summary>
    /// This Class is Sample_OPCDA Datas root. It contains every structure definition, variable definition and branch.
    /// </summary>
    public class SampleAddresspace
    {
        /// <summary>
        /// Gets or sets the structure definitions
        /// </summary>
        public Collection<SampleStructureInfo> SampleStructures { get; set; }

        /// <summary>
        /// Gets or sets the branches
        /// </summary>
        public Collection<SampleBranch> SampleBranches { get; set; }

        /// <summary>
        /// Gets or sets the items
        /// </summary>
        public Collection<SampleItemInfo> SampleItems { get; set; }

        /// <summary>
        /// Creates a new instance of <c>SampleAddresspace</c>
        /// </summary>
        public SampleAddresspace()
        {
            // The collections start empty so that XAML content can add to them, and so that an
            // address space with no entries is iterated as empty rather than null.
            SampleStructures = new Collection<SampleStructureInfo>();
            SampleBranches = new Collection<SampleBranch>();
            SampleItems = new Collection<SampleItemInfo>();
        }
    }
}
