namespace RaldeRen.PDB.TORTABEX.Systems.Language.Helper.TextGroup
{
    // Names the text group helper uses and no file held: the keys of the view nodes' database
    // parameters, the main text groups, the tree symbols and the columns of its tables. The
    // values are the ones the other helpers of this layer and the Access layer (094) write out.

    internal static class DBPNames
    {
        internal const string SystemType = "SystemType";
        internal const string NodeType = "NodeType";
        internal const string Name = "Name";
        internal const string HierarchicalItemKey = "HierarchicalItemKey";
    }

    internal static class DBGroupNames
    {
        internal const string Application = "Application";
        internal const string Components = "Components";
        internal const string Dialogs = "Dialogs";
    }

    internal static class Symbols
    {
        /// <summary>Prefix of the view node keys of text groups (followed by a counter).</summary>
        internal const string TextGroup = "TextGroup";
        internal const string LanguageTextGroup = "LanguageTextGroup";
        internal const string LanguageApplication = "LanguageApplication";
        internal const string LanguageComponents = "LanguageComponents";
    }

    internal static class DataColumns
    {
        internal const string Name = "Name";
        internal const string UniqueDataRow = "UniqueDataRow";
    }
}
