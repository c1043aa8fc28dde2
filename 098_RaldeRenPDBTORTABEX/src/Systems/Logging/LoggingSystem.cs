using System;
using System.Linq;
using MelveLor;
using MelveLor.PDB;
using MelveLor.PDB.Collections;
using MelveLor.PDB.Helper;
using RaldeRen.ProjectFileModel;
using RaldeRen.PDB.TORTABEX.Systems.Logging.Helper;
using MelveLor.Development.Services;
using System.Reflection;
using Node = MelveLor.PDB.Node;

namespace RaldeRen.PDB.TORTABEX.Systems.Logging
{
  /// <summary>
  /// Logging editor system: builds the root node, delegates tree and table work to
  /// LoggingSystemHelper, and may add default system events to the project file once during
  /// construction.
  /// </summary>
  public class LoggingSystem : SystemBase, ISystem
  {
    private DBConnectTORTABEX dbConnect;

    private LoggingSystemHelper loggingSystemHelper;

    internal const string ROOTNODE_KEY = "MainLogging";

    #region Constructor

    public LoggingSystem(DBConnectTORTABEX dbConnect)
    {
      // Save to private instance member.
      this.dbConnect = dbConnect;

      // ResourceHelper to get internationalized text.
      this._resTexts = new ResourceHelper("Resources.Logging", this.dbConnect.ProjectInfo.LCID);

      // Create the root node for this editor system.
      this._systemRoot = new RootNode(this.SystemType, this._resTexts.GetText("MainNode"), ROOTNODE_KEY);
      // Symbol names select the tree icons for the collapsed and expanded root node.
      this._systemRoot.Symbol = "LoggingSystem closed";
      this._systemRoot.SymbolSelected = "LoggingSystem open";

      // Create a logging system helper instance.
      this.loggingSystemHelper = new LoggingSystemHelper(this, this._resTexts);

      // Write the appropriate content in the projekt file system object..
      ProjectFileCreateSystemData();
    }
    #endregion

    #region Internal properties
    internal RaldeRen.PDB.TORTABEX.DBConnectTORTABEX DBConnect
    {
      get { return this.dbConnect; }
    }

    internal LoggingSystemHelper LoggingSystemHelper
    {
      get { return this.loggingSystemHelper; }
    }
    #endregion

    #region ISystem -> base class implementation
    /// <summary>
    /// Type of the RaldeRen.PDB.TORTABEX editor system.
    /// </summary>
    public override SystemTypes SystemType
    {
      get { return SystemTypes.LoggingSystem; }
    }

    /// <summary>
    /// Determines if the editor table for an editor subsystem must be initialized.
    /// </summary>
    /// <remarks>
    /// For the RaldeRen.PDB.TORTABEX.Logging editor subsystem the child elements of the root node are rendered
    /// because it has fixed subnodes that are not stored in the project file or database.
    /// </remarks>
    public override void InitializeGroups()
    {
      // Guard so that repeated calls do not add the configuration and category subnodes a second
      // time.
      if (this._initialized)
        return;

      // Initalize the logging system with its configuration and categories.
      this.loggingSystemHelper.Initialize();

      // Defaults done.
      this._initialized = true;
    }

    /// <summary>
    /// Adds a new node to the tree view and to the program-internal data storage.
    /// </summary>
    /// <param name="parentkey"></param>
    /// <returns></returns>
    /// <remarks>
    /// Here the work is done by editor subsystem helper.
    /// </remarks>
    public override Node AddNode(string parentkey)
    {
      return this.loggingSystemHelper.AddNode(parentkey);
    }

    /// <summary>
    /// Removes node and descendant nodes from the RaldeRen.PDB.TORTABEX.Logging tree view and from the program-internal data storage.
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    /// <remarks>
    /// Here the work is done by editor subsystem helper.
    /// </remarks>
    public override bool RemoveNode(string key)
    {
      return this.loggingSystemHelper.RemoveNode(key);
    }

    /// <summary>
    /// The table getters and setters below only forward to the helper, which reads from and writes
    /// to the project file.
    /// </summary>
    protected override EditorTable GetElements(Node node)
    {
      return this.loggingSystemHelper.GetItemEditorTableFromProjectFile(node);
    }

    protected override EditorTable GetParameter(Node node)
    {
      return this.loggingSystemHelper.GetParameterEditorTableFromProjectFile(node);
    }

    protected override EditorTable GetSubGroups(Node node)
    {
      return this.loggingSystemHelper.GetSubGroupEditorTableFromProjectFile(node);
    }

    protected override void SetElements(Node node, EditorTable elements)
    {
      this.loggingSystemHelper.SetItemEditorTableToProjectFile(node, elements);
    }

    protected override void SetParameter(Node node, EditorTable parameter)
    {
      this.loggingSystemHelper.SetParameterEditorTableToProjectFile(node, parameter);
    }

    protected override void SetSubGroups(Node node, EditorTable groups)
    {
      this.loggingSystemHelper.SetSubGroupEditorTableToProjectFile(node, groups);
    }
    #endregion

    #region Private methods
    /// <summary>
    /// Write the content of the projekt file system object.
    /// </summary>
    private void ProjectFileCreateSystemData()
    {
      // System logging events are written only for client and HMI projects; a null connection or
      // project info skips the whole step.
      if (this.dbConnect?.ProjectInfo?.ProjectType == ProjectTypes.Client || this.dbConnect?.ProjectInfo?.ProjectType == ProjectTypes.Hmi)
      {
        try
        {
          // Call of the function for the object 'ProjectInfo' to create the project file.
          if (this.loggingSystemHelper.LoggingSystem.DBConnect.IncludeLoggingSystemData)
          {
            // The flag is cleared right after the events are created and the file is saved, so a
            // later construction does not add the default events twice.
            RaldeRen.ProjectFileModel.SystemObjectFactory.CreateSystemLoggingEvents(dbConnect.ProjectFile);
            this.loggingSystemHelper.LoggingSystem.DBConnect.IncludeLoggingSystemData = false;

            // Save the ProjectFile
            this.dbConnect.Save();
          }
        }
        catch (Exception exc)
        {
          // A failure here is logged only; construction goes on and the flag stays as it was if
          // the factory threw first.
          ErrLog.Log(MethodBase.GetCurrentMethod(), "Function 'NewPdb.SystemObjectFactory.CreateSystemLoggingEvents' call is failed!", exc, ErrorType.Error);
        }
      }
    }
    #endregion
  }
}
