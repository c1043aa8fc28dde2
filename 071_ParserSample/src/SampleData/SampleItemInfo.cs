namespace Parser.Sample.SampleData
{
    /// <summary>
    /// Contains attributes of a sample item which is used to generate variable.
    /// </summary>
    public class SampleItemInfo
    {
        /// <summary>
        /// Gets or sets access right.
        /// </summary>
        public string AccessRight { get; set; }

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
        /// Gets or sets display name.
        /// </summary>
        public string DisplayName { get; set; }
        
        /// <summary>
        /// Gets or sets item identifier.
        /// </summary>
        public string ItemID { get; set; }

        /// <summary>
        /// Gets or sets structure name.
        /// </summary>
        public string StructureName { get; set; }
    }
}
