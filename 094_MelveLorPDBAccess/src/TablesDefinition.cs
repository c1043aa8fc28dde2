namespace MelveLor.PDB.Access
{
    /// <summary>
    /// Names of the project database's tables (tn...) and columns (cn&lt;Table&gt;_&lt;Column&gt;) that the
    /// script engine builds its SQL from.
    /// </summary>
    internal static class TablesDefinition
    {
        internal const string tnDevices = "TpdbDevices";
        internal const string tnItems = "TpdbItems";
        internal const string tnTexts = "TidxTexts";
        internal const string tnMessages = "TalaMessages";
        internal const string tnFontclasses = "TidxFontClasses";
        internal const string tnPlugInSourceProjects = "TcfgPlugInSourceProjects";

        internal const string cnDevices_ProgID = "ProgID";
        internal const string cnItems_Name = "Name";
        internal const string cnItems_ItemAccess = "ItemAccess";
        internal const string cnTexts_ID = "ID";
    }

    /// <summary>
    /// The editor table of the channels (TpdbDevices), filled by a DATAREADER command.
    /// </summary>
    internal class ChannelEditorTableAccess : EditorTable
    {
    }
}

namespace MelveLor.PDB.Access
{
    /// <summary>
    /// Item data types of the variable type filter, as their VARIANT type numbers (VT_...).
    /// </summary>
    internal enum PropertyItemTypes
    {
        UNDEFINED = 0,
        INT16 = 2,
        INT32 = 3,
        REAL32 = 4,
        REAL64 = 5,
        DATETIME = 7,
        STRING = 8,
        BOOL = 11,
        INT8 = 16,
        UINT8 = 17,
        UINT16 = 18,
        UINT32 = 19,
        BIT = 256,
    }

    /// <summary>
    /// Bit numbers of the password rules in the security configuration's options value.
    /// </summary>
    internal enum SecurityPasswordOptions
    {
        PasswordMustContainLetters = 0,
        PasswordMustContainDigits = 1,
        PasswordMustContainSpecialCharacters = 2,
    }

    /// <summary>
    /// The server components as flags, with the bits of the property pages' ServerComponents
    /// (105), which map the chosen flags back to the component columns.
    /// </summary>
    [System.Flags]
    internal enum ServerComponents
    {
        AlarmSystem = 1 << 0,
        KernelSystem = 1 << 1,
        ServerVariableSystem = KernelSystem,
        LanguageSystem = 1 << 2,
        LogbookSystem = 1 << 3,
        RecipeSystem = 1 << 4,
        SupervisionSystem = 1 << 5,
        TrendSystem = 1 << 6,
        UserManagerSystem = 1 << 7,
        RedundanceSystem = 1 << 8,
    }

    /// <summary>
    /// Group types (TidxGroups.Type) of text groups that are no node type.
    /// </summary>
    internal enum SpecialGroupIDs
    {
        PlugIns = -100,
    }
}
