/*
 * Holds column-name string constants in a nested Columns class, grouped into a project tab region
 * and a language tab region. Each value is the same text as its constant's name, except
 * RaldeRenVersion, so callers that refer to these columns should go through the constants rather
 * than their own literals.
 */
namespace RaldeRen.PDB.TORTABEX.Systems.Project.Helper.Global
{
  //**************************************************************************
  class GlobalConfigConsts
  {
    /// <summary>
    /// Only const strings live here. Being const, their values are copied into the calling code at
    /// compile time, so code built against an old value keeps it until it is rebuilt.
    /// </summary>
    internal class Columns
    {
      #region project tab ...
      internal const string ProjectPath = "ProjectPath";
      internal const string ProjectName = "ProjectName";
      internal const string ProjectTemplate = "ProjectTemplate";
      internal const string ProjectType = "ProjectType";
      internal const string ProjectVersion = "ProjectVersion";
      internal const string DesignerProject = "DesignerProject";
      internal const string DesignerType = "DesignerType";
      /// <summary>
      /// The constant name and its value differ. Code must use this constant rather than the
      /// literal "RaldeRenVersion", which matches no column.
      /// </summary>
      internal const string RaldeRenVersion = "MelveLorVersion";
      internal const string UIType = "UIType";
      internal const string RuntimeType = "RuntimeType";
      internal const string ProductType = "ProductType";
      internal const string DateCreated = "DateCreated";
      internal const string DBVersion = "DBVersion";
      internal const string UserTemplate = "UserTemplate";
      internal const string DateLastModified = "DateLastModified";
      internal const string Comment = "Comment";
      internal const string Customer = "Customer";
      internal const string Developer = "Developer";
      #endregion project tab ...

      #region language tab ...
      /// <summary>
      /// The language tab columns follow the same rule: each value is the same text as its
      /// constant's name.
      /// </summary>
      internal const string LCID = "LCID";
      internal const string DefaultLCID = "DefaultLCID";
      internal const string DeveloperLCID = "DeveloperLCID";
      internal const string DesignLCID = "DesignLCID";
      internal const string StartupLCID = "StartupLCID";
      internal const string HistoryLCID = "HistoryLCID";
      internal const string StoreLanguagesExplicit = "StoreLanguagesExplicit";
      #endregion language tab ...
    }
  }
}
