using System.Collections.ObjectModel;

namespace Parser.Sample.SampleData
{
    /// <summary>
    /// Describes a Sample Branch
    /// </summary>
    public class SampleBranch
    {
        /// <summary>
        /// Gets or sets the branches
        /// </summary>
        public Collection<SampleBranch> SampleBranches { get; set; }

        /// <summary>
        /// The Items in this branch
        /// </summary>
        public Collection<SampleItemInfo> SampleItems { get; set; }

        /// <summary>
        /// Gets or sets the Name of the Branch
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Creates a new instance of <c>SampleBranch</c>
        /// </summary>
        public SampleBranch()
        {
            // The collections are created up front because ParseNode builds branches in code and
            // calls Add on SampleItems directly.
            SampleBranches = new Collection<SampleBranch>();
            SampleItems = new Collection<SampleItemInfo>();
        }
    }
}
