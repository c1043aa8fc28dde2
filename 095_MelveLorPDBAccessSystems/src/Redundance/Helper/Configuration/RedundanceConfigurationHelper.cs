/*
 * Reads and writes the redundancy system's configuration parameters through an editor table.
 * GetParameterForView asks the nested ParameterDefinitionHelper for a table, ties it to the node,
 * accepts its rows as the baseline and ends its initialization. SetParameterFromView hands the
 * edited table back and then accepts the changes. The nested helper works on the project file's
 * TcfgSystem table through a TcfgSystemHelper bound to the Red_Server section. Its GetDefinition
 * and SetDefinition come from its base class.
 */
using RaldeRen.DataAccessLayerMdb;

namespace MelveLor.PDB.Access.Systems.Redundance.Helper.Configuration
{
  internal class RedundanceConfigurationHelper : ParameterHelper<RedundanceSystemHelper>
  {
    #region Private Fields

    private readonly RedundanceSystemHelper redundanceSystemHelper;

    private readonly ParameterDefinitionHelper definitionHelper;

    #endregion Private Fields

    #region Constructors

    public RedundanceConfigurationHelper(RedundanceSystemHelper systemHelper)
      : base(systemHelper)
    {
      this.redundanceSystemHelper = systemHelper;
      this.definitionHelper = new ParameterDefinitionHelper(this.redundanceSystemHelper);
    }

    #endregion Constructors

    #region Internal Methods

    internal override EditorTable GetParameterForView(Node viewNode)
    {
      EditorTable editorTable = this.definitionHelper.GetDefinition(viewNode);
      if (editorTable != null)
      {
        editorTable.ParentNode = viewNode;
        editorTable.AcceptChanges();
        editorTable.EndInit();

        return editorTable;
      }

      return null;
    }

    internal override void SetParameterFromView(Node viewNode, EditorTable editorTable)
    {
      this.definitionHelper.SetDefinition(viewNode, editorTable);

      editorTable.AcceptChanges();
    }

    #endregion Internal Methods

    #region Private Classes

    private class ParameterDefinitionHelper : PDB.Access.Systems.ParameterDefinitionHelper<RedundanceSystemHelper>
    {
      #region Private Constants

      /// <summary>
      /// Every read and write of this helper goes to this one section of the system configuration
      /// table.
      /// </summary>
      private const string SectionName = "Red_Server";

      #endregion Private Constants

      #region Private Fields

      private readonly RedundanceSystemHelper redundanceSystemHelper;

      private readonly TcfgSystem tcfgSystem;

      private readonly TcfgSystemHelper tcfgSystemHelper;

      #endregion Private Fields

      #region Constructors

      public ParameterDefinitionHelper(RedundanceSystemHelper systemHelper)
        : base(systemHelper)
      {
        this.redundanceSystemHelper = systemHelper;
        this.tcfgSystem = this.redundanceSystemHelper.RedundanceSystem.ProjectEngine.ProjectFileMdb.TableContainer.Tables.GetTable<TcfgSystem>();
        // The table is fetched once and paired with the section name for the whole lifetime of
        // this helper.
        this.tcfgSystemHelper = new TcfgSystemHelper(this.tcfgSystem, SectionName);
      }

      #endregion Constructors
    }

    #endregion Private Classes
  }
}
