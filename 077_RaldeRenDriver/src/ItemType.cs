namespace RaldeRen.Driver
{
    /// <summary>
    /// Item types in struct
    /// </summary>
    public enum ItemType
    {
        /// <summary>
        /// Not defined
        /// </summary>
        NotDefined = 0,

        /// <summary>
        /// Single base element without struct
        /// </summary>
        SingleBaseItem,

        /// <summary>
        /// Item in struct (cyclic or triggered)
        /// </summary>
        StructItemElement,

        /// <summary>
        /// Supporting value of a struct element (only triggered)
        /// </summary>
        StructBranchElement,

        /// <summary>
        /// Root element for this struct
        /// </summary>
        StructRootElement
    }
}
