namespace RaldeRen.Names
{
    /// <summary>
    /// Name parts of project items.
    /// </summary>
    public static class Item
    {
        /// <summary>
        /// Suffix of the localizable name of an item's basic field; it is the suffix of localized
        /// names, which is empty.
        /// </summary>
        public const string BasicFieldElementBase = RaldeRen.ProjectFileModel.LocalizableKeyConstants.SuffixLocalizedName;
    }
}
