using System.Collections.ObjectModel;

namespace Parser.Sample.SampleData
{
    /// <summary>
    /// Contains  attribute of a sample structure info.
    /// </summary>
    public class SampleStructureInfo
    {
        /// <summary>
        /// Gets or sets comment.
        /// </summary>
        public string Comment { get; set; }

        /// <summary>
        /// Gets or sets name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the order by offset. Only for TWinCAT compability, has no prupose.
        /// </summary>
        public bool? OrderByOffset { get; set; }

        /// <summary>
        /// Gets or sets the reserved byte.
        /// </summary>
        public object Reserved { get; set; }

        /// <summary>
        /// Gets or sets sample members. 
        /// </summary>
        public Collection<SampleMemberInfo> SampleMembers { get; set; }
        
        /// <summary>
        /// Creates a new instance of <c>SampleStructureInfo</c>
        /// </summary>
        public SampleStructureInfo()
        {
            // The list is never null, so ConvertSampleStructureInfoToParserStructure can iterate
            // it even for a structure without members.
            SampleMembers = new Collection<SampleMemberInfo>();
        }
    }
}
