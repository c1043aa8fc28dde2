namespace Parser.Sample.SampleData
{
    /// <summary>
    /// Contains attributes of a sample member info which is used to generate variable.
    /// </summary>
    public class SampleMemberInfo
    {
        /// <summary>
        /// Gets or sets alias.
        /// </summary>
        public string Alias { get; set; }

        /// <summary>
        /// Gets or sets comment.
        /// </summary>
        public string Comment { get; set; }

        /// <summary>
        /// Gets or sets data type.
        /// </summary>
        public string DataType { get; set; }
        
        /// <summary>
        /// Gets or sets member identifier.
        /// </summary>
        public string MemberID { get; set; }

        /// <summary>
        /// Gets or sets structure name.
        /// </summary>
        public string StructureName { get; set; }
    }
}
