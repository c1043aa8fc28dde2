/*
 * Moves a project's runtime settings between the project model and a one-row editor table.
 * GetParameterEditorTableFromProjectFile builds the table's columns, with defaults taken from
 * freshly constructed ServerConfig and VariableConfig objects. It fills the single row from the
 * current server config, variable config and global runtime-handling flags, then accepts the
 * changes. SetParameterEditorTableToProjectFile reads that row back into the same objects, using
 * the fresh defaults as fallbacks, and passes each flag column to SetServerManagerRuntimeHandling,
 * which sets or clears one bit. Every model object is reached through the ProjectSystemHelper
 * given to the constructor.
 */
namespace RaldeRen.PDB.TORTABEX.Systems.Project.Helper.Runtime
{
  //*************************************************************************
  /// <summary>
  /// This class provides helper methodes for the runtime configuration inside of the project file.
  /// </summary> 
  //*************************************************************************
  internal class RuntimeConfigHelper : IDataConnectParameter
  {
    //=========================================================================-
    #region methods ... 
    //=========================================================================-

    //-------------------------------------------------------------------------
    internal RuntimeConfigHelper(ProjectSystemHelper projectSystemHelper)
    {
      // The helper is stored without a null check. Every later method dereferences it, so a null
      // here surfaces only when the table is first read or written.
      this.projectSystemHelper = projectSystemHelper;
    }

    //-------------------------------------------------------------------------
    public MelveLor.PDB.EditorTable GetParameterEditorTableFromProjectFile(MelveLor.PDB.Node pdbNode)
    {
      // The configuration dictionary and the item caption both draw on the helper's ResTexts, so
      // those texts must be reachable before this method runs.
      MelveLor.PDB.Collections.ConfigurationDictionary configuration = new MelveLor.PDB.Collections.ConfigurationDictionary(projectSystemHelper.ResTexts);
      MelveLor.PDB.EditorTable editorTable = new MelveLor.PDB.EditorTable()
      {
        Configuration = configuration,
        Symbol = "ItemConfiguration",
        CaptionItems = projectSystemHelper.ResTexts.GetText("DefinitionNode.Runtime"),
        PropertyObjectTypeName = "MelveLor.PDB.Development.PropertyPages.PropertyObjects.RuntimeConfigurationNode"
      };

      // Every column's DefaultValue comes from a fresh ServerConfig or VariableConfig instance, so
      // a new row starts with the model's own defaults and any column not set below keeps that
      // value. The same instances serve as fallbacks when the row is read back.
      editorTable.Columns.Add("EncryptData", typeof(bool)).DefaultValue = serverConfigDefaultValues.EncryptData;
      editorTable.Columns.Add("Encryption", typeof(string)).DefaultValue = serverConfigDefaultValues.Encryption;
      // ProjectName has an empty default and is filled below from the project's parent name. The
      // write-back method never reads this column, so edits to it do not reach the project model.
      editorTable.Columns.Add("ProjectName", typeof(string)).DefaultValue = "";
      editorTable.Columns.Add("DataDirectory", typeof(string)).DefaultValue = serverConfigDefaultValues.DataDirectory;
      editorTable.Columns.Add("ServerWatchdogEnabled", typeof(bool)).DefaultValue = serverConfigDefaultValues.ServerWatchdogEnabled;
      editorTable.Columns.Add("UseManualWatchdogTimes", typeof(bool)).DefaultValue = serverConfigDefaultValues.UseManualWatchdogTimes;
      editorTable.Columns.Add("UTC", typeof(bool)).DefaultValue = serverConfigDefaultValues.UTC;

      editorTable.Columns.Add("cycle", typeof(int)).DefaultValue = variableConfigDefaultValues.Cycle;
      editorTable.Columns.Add("idle", typeof(int)).DefaultValue = variableConfigDefaultValues.Idle;
      editorTable.Columns.Add("ReadAllItemsOnStartUp", typeof(bool)).DefaultValue = variableConfigDefaultValues.ReadAllItemsOnStartUp;
      editorTable.Columns.Add("OneThreadPerClient", typeof(bool)).DefaultValue = variableConfigDefaultValues.OneThreadPerClient;
      editorTable.Columns.Add("WaitForDeviceEvent", typeof(int)).DefaultValue = variableConfigDefaultValues.WatchdogTimeout;
      editorTable.Columns.Add("AsyncCommunicationStart", typeof(bool)).DefaultValue = variableConfigDefaultValues.AsyncCommunicationStart;
      editorTable.Columns.Add("AutoReconnectTime", typeof(int)).DefaultValue = variableConfigDefaultValues.AutoReconnectTime;
      editorTable.Columns.Add("LocalOpcFunctioncallsWithTimeout", typeof(bool)).DefaultValue = variableConfigDefaultValues.LocalOpcFunctioncallsWithTimeout;
      editorTable.Columns.Add("MaxWriteEntries", typeof(int)).DefaultValue = variableConfigDefaultValues.MaxWriteEntries;
      editorTable.Columns.Add("OpcConnectTimeout", typeof(int)).DefaultValue = variableConfigDefaultValues.OpcConnectTimeout;
      editorTable.Columns.Add("OpcRunningTimeout", typeof(int)).DefaultValue = variableConfigDefaultValues.OpcRunningTimeout;
      editorTable.Columns.Add("RpcTimeout", typeof(int)).DefaultValue = variableConfigDefaultValues.RpcTimeout;
      editorTable.Columns.Add("WatchdogTimeout", typeof(int)).DefaultValue = variableConfigDefaultValues.WatchdogTimeout;
      // Unlike the other columns, the four flag columns take their default from the current
      // ServerManagerRuntimeHandling value instead of from a fresh instance. The masked test is
      // true only when every bit of the named flag is set. For example, with handling =
      // DisableVariablesDialog | DisableConfigurationDialog, this default is true and the
      // DisableStartStopExitMenu default is false.
      editorTable.Columns.Add("DisableVariablesDialog", typeof(bool)).DefaultValue = (projectSystemHelper.NewPdbProjectSystem.GlobalConfig.ServerManagerRuntimeHandling & RaldeRen.ProjectFileModel.ServerManagerRuntimeHandling.DisableVariablesDialog) == RaldeRen.ProjectFileModel.ServerManagerRuntimeHandling.DisableVariablesDialog;
      editorTable.Columns.Add("DisableStartStopExitMenu", typeof(bool)).DefaultValue = (projectSystemHelper.NewPdbProjectSystem.GlobalConfig.ServerManagerRuntimeHandling & RaldeRen.ProjectFileModel.ServerManagerRuntimeHandling.DisableStartStopExitMenu) == RaldeRen.ProjectFileModel.ServerManagerRuntimeHandling.DisableStartStopExitMenu;
      editorTable.Columns.Add("DisableConfigurationDialog", typeof(bool)).DefaultValue = (projectSystemHelper.NewPdbProjectSystem.GlobalConfig.ServerManagerRuntimeHandling & RaldeRen.ProjectFileModel.ServerManagerRuntimeHandling.DisableConfigurationDialog) == RaldeRen.ProjectFileModel.ServerManagerRuntimeHandling.DisableConfigurationDialog;
      editorTable.Columns.Add("AllowAccessRaldeRenOPCUAServer", typeof(bool)).DefaultValue = (projectSystemHelper.NewPdbProjectSystem.GlobalConfig.ServerManagerRuntimeHandling & RaldeRen.ProjectFileModel.ServerManagerRuntimeHandling.AllowAccessRaldeRenOPCUAServer) == RaldeRen.ProjectFileModel.ServerManagerRuntimeHandling.AllowAccessRaldeRenOPCUAServer;

      // The row is created after all columns exist so that it picks up every DefaultValue. It is
      // added to the table before its fields are overwritten with the current settings.
      System.Data.DataRow dataRow = editorTable.NewRow();
      editorTable.Rows.Add(dataRow);

      dataRow["ProjectName"] = projectSystemHelper.NewPdbProjectSystem.Parent.Name;

      dataRow["EncryptData"] = projectSystemHelper.NewPdbProjectSystem.ServerConfig.EncryptData;
      dataRow["Encryption"] = projectSystemHelper.NewPdbProjectSystem.ServerConfig.Encryption;
      dataRow["DataDirectory"] = projectSystemHelper.NewPdbProjectSystem.ServerConfig.DataDirectory;
      dataRow["ServerWatchdogEnabled"] = projectSystemHelper.NewPdbProjectSystem.ServerConfig.ServerWatchdogEnabled;
      dataRow["UseManualWatchdogTimes"] = projectSystemHelper.NewPdbProjectSystem.ServerConfig.UseManualWatchdogTimes;
      dataRow["UTC"] = projectSystemHelper.NewPdbProjectSystem.ServerConfig.UTC;

      // Timing and connection values come from the variable system's Config, which is a separate
      // object from the project system's ServerConfig used above.
      dataRow["cycle"] = projectSystemHelper.NewPdbVariableSystem.Config.Cycle;
      dataRow["idle"] = projectSystemHelper.NewPdbVariableSystem.Config.Idle;
      dataRow["ReadAllItemsOnStartUp"] = projectSystemHelper.NewPdbVariableSystem.Config.ReadAllItemsOnStartUp;
      dataRow["OneThreadPerClient"] = projectSystemHelper.NewPdbVariableSystem.Config.OneThreadPerClient;
      dataRow["WaitForDeviceEvent"] = projectSystemHelper.NewPdbVariableSystem.Config.WaitForDeviceEvent;
      dataRow["AsyncCommunicationStart"] = projectSystemHelper.NewPdbVariableSystem.Config.AsyncCommunicationStart;
      dataRow["AutoReconnectTime"] = projectSystemHelper.NewPdbVariableSystem.Config.AutoReconnectTime;
      dataRow["LocalOpcFunctioncallsWithTimeout"] = projectSystemHelper.NewPdbVariableSystem.Config.LocalOpcFunctioncallsWithTimeout;
      dataRow["MaxWriteEntries"] = projectSystemHelper.NewPdbVariableSystem.Config.MaxWriteEntries;
      dataRow["OpcConnectTimeout"] = projectSystemHelper.NewPdbVariableSystem.Config.OpcConnectTimeout;
      dataRow["OpcRunningTimeout"] = projectSystemHelper.NewPdbVariableSystem.Config.OpcRunningTimeout;
      dataRow["RpcTimeout"] = projectSystemHelper.NewPdbVariableSystem.Config.RpcTimeout;
      dataRow["WatchdogTimeout"] = projectSystemHelper.NewPdbVariableSystem.Config.WatchdogTimeout;
      // The flags are read once into a local, and each column gets the same masked bit test that
      // its default used, so the row and its defaults agree when the table is built.
      RaldeRen.ProjectFileModel.ServerManagerRuntimeHandling runtimeHandling = projectSystemHelper.NewPdbProjectSystem.GlobalConfig.ServerManagerRuntimeHandling;
      dataRow["DisableVariablesDialog"] = (runtimeHandling & RaldeRen.ProjectFileModel.ServerManagerRuntimeHandling.DisableVariablesDialog) == RaldeRen.ProjectFileModel.ServerManagerRuntimeHandling.DisableVariablesDialog;
      dataRow["DisableStartStopExitMenu"] = (runtimeHandling & RaldeRen.ProjectFileModel.ServerManagerRuntimeHandling.DisableStartStopExitMenu) == RaldeRen.ProjectFileModel.ServerManagerRuntimeHandling.DisableStartStopExitMenu;
      dataRow["DisableConfigurationDialog"] = (runtimeHandling & RaldeRen.ProjectFileModel.ServerManagerRuntimeHandling.DisableConfigurationDialog) == RaldeRen.ProjectFileModel.ServerManagerRuntimeHandling.DisableConfigurationDialog;
      dataRow["AllowAccessRaldeRenOPCUAServer"] = (runtimeHandling & RaldeRen.ProjectFileModel.ServerManagerRuntimeHandling.AllowAccessRaldeRenOPCUAServer) == RaldeRen.ProjectFileModel.ServerManagerRuntimeHandling.AllowAccessRaldeRenOPCUAServer;

      // AcceptChanges marks the filled row as unchanged, so the row's state reflects only edits
      // made after the table is returned, not the values loaded here.
      editorTable.AcceptChanges();
      return editorTable;
    }

    //-------------------------------------------------------------------------
    public void SetParameterEditorTableToProjectFile(MelveLor.PDB.Node pdbNode, MelveLor.PDB.EditorTable editorTable)
    {
      // Only a table with exactly one row is written back. A null table or any other row count
      // leaves the project model untouched and raises no error.
      if (editorTable != null && editorTable.Rows.Count == 1)
      {
        System.Data.DataRow dataRow = editorTable.Rows[0];

        // Each value is read with GetValueTyped, with a fresh config instance's value as the
        // fallback argument. It is assigned straight to the live model object, so settings change
        // in place as this method runs.
        projectSystemHelper.NewPdbProjectSystem.ServerConfig.EncryptData = dataRow.GetValueTyped<bool>("EncryptData", serverConfigDefaultValues.EncryptData);
        projectSystemHelper.NewPdbProjectSystem.ServerConfig.Encryption = dataRow.GetValueTyped<string>("Encryption", serverConfigDefaultValues.Encryption);
        projectSystemHelper.NewPdbProjectSystem.ServerConfig.DataDirectory = dataRow.GetValueTyped<string>("DataDirectory", serverConfigDefaultValues.DataDirectory);
        projectSystemHelper.NewPdbProjectSystem.ServerConfig.ServerWatchdogEnabled = dataRow.GetValueTyped<bool>("ServerWatchdogEnabled", serverConfigDefaultValues.ServerWatchdogEnabled);
        projectSystemHelper.NewPdbProjectSystem.ServerConfig.UseManualWatchdogTimes = dataRow.GetValueTyped<bool>("UseManualWatchdogTimes", serverConfigDefaultValues.UseManualWatchdogTimes);
        projectSystemHelper.NewPdbProjectSystem.ServerConfig.UTC = dataRow.GetValueTyped<bool>("UTC", serverConfigDefaultValues.UTC);

        // The variable-system settings are written the same way. The column names, including the
        // lower-case cycle and idle, match the names created in the read method.
        projectSystemHelper.NewPdbVariableSystem.Config.Cycle = dataRow.GetValueTyped<int>("cycle", variableConfigDefaultValues.Cycle);
        projectSystemHelper.NewPdbVariableSystem.Config.Idle = dataRow.GetValueTyped<int>("idle", variableConfigDefaultValues.Idle);
        projectSystemHelper.NewPdbVariableSystem.Config.ReadAllItemsOnStartUp = dataRow.GetValueTyped<bool>("ReadAllItemsOnStartUp", variableConfigDefaultValues.ReadAllItemsOnStartUp);
        projectSystemHelper.NewPdbVariableSystem.Config.OneThreadPerClient = dataRow.GetValueTyped<bool>("OneThreadPerClient", variableConfigDefaultValues.OneThreadPerClient);
        projectSystemHelper.NewPdbVariableSystem.Config.WaitForDeviceEvent = dataRow.GetValueTyped<int>("WaitForDeviceEvent", variableConfigDefaultValues.WaitForDeviceEvent);
        projectSystemHelper.NewPdbVariableSystem.Config.AsyncCommunicationStart = dataRow.GetValueTyped<bool>("AsyncCommunicationStart", variableConfigDefaultValues.AsyncCommunicationStart);
        projectSystemHelper.NewPdbVariableSystem.Config.AutoReconnectTime = dataRow.GetValueTyped<int>("AutoReconnectTime", variableConfigDefaultValues.AutoReconnectTime);
        projectSystemHelper.NewPdbVariableSystem.Config.LocalOpcFunctioncallsWithTimeout = dataRow.GetValueTyped<bool>("LocalOpcFunctioncallsWithTimeout", variableConfigDefaultValues.LocalOpcFunctioncallsWithTimeout);
        projectSystemHelper.NewPdbVariableSystem.Config.MaxWriteEntries = dataRow.GetValueTyped<int>("MaxWriteEntries", variableConfigDefaultValues.MaxWriteEntries);
        projectSystemHelper.NewPdbVariableSystem.Config.OpcConnectTimeout = dataRow.GetValueTyped<int>("OpcConnectTimeout", variableConfigDefaultValues.OpcConnectTimeout);
        projectSystemHelper.NewPdbVariableSystem.Config.OpcRunningTimeout = dataRow.GetValueTyped<int>("OpcRunningTimeout", variableConfigDefaultValues.OpcRunningTimeout);
        projectSystemHelper.NewPdbVariableSystem.Config.RpcTimeout = dataRow.GetValueTyped<int>("RpcTimeout", variableConfigDefaultValues.RpcTimeout);
        projectSystemHelper.NewPdbVariableSystem.Config.WatchdogTimeout = dataRow.GetValueTyped<int>("WatchdogTimeout", variableConfigDefaultValues.WatchdogTimeout);
        // Each call changes only its own bit of ServerManagerRuntimeHandling and leaves the other
        // bits as they were, so the four calls may run in any order.
        SetServerManagerRuntimeHandling(dataRow, "DisableVariablesDialog", RaldeRen.ProjectFileModel.ServerManagerRuntimeHandling.DisableVariablesDialog);
        SetServerManagerRuntimeHandling(dataRow, "DisableStartStopExitMenu", RaldeRen.ProjectFileModel.ServerManagerRuntimeHandling.DisableStartStopExitMenu);
        SetServerManagerRuntimeHandling(dataRow, "DisableConfigurationDialog", RaldeRen.ProjectFileModel.ServerManagerRuntimeHandling.DisableConfigurationDialog);
        SetServerManagerRuntimeHandling(dataRow, "AllowAccessRaldeRenOPCUAServer", RaldeRen.ProjectFileModel.ServerManagerRuntimeHandling.AllowAccessRaldeRenOPCUAServer);
      }
    }

    /// <summary>
    /// Sets or clears one flag bit according to a boolean column, with false as the fallback. For
    /// example, with handling = DisableVariablesDialog, a true DisableConfigurationDialog column
    /// ORs that flag in, giving both flags. A false DisableVariablesDialog column ANDs with its
    /// complement and removes that flag.
    /// </summary>
    private void SetServerManagerRuntimeHandling(System.Data.DataRow dataRow, string columnName, RaldeRen.ProjectFileModel.ServerManagerRuntimeHandling runtimeHandling)
    {
      if (dataRow.GetValueTyped(columnName, false))
      {
        projectSystemHelper.NewPdbProjectSystem.GlobalConfig.ServerManagerRuntimeHandling |= runtimeHandling;
      }
      else
      {
        // Masking with the complement clears exactly the bits of runtimeHandling, and the bits of
        // the other flags survive, which a plain assignment would not allow.
        projectSystemHelper.NewPdbProjectSystem.GlobalConfig.ServerManagerRuntimeHandling &= ~runtimeHandling;
      }
    }
    #endregion methods ...

    #region private variable ... 
    /// <summary>
    /// The only link to the project model. Both public methods read and write its
    /// NewPdbProjectSystem and NewPdbVariableSystem.
    /// </summary>
    private ProjectSystemHelper projectSystemHelper;

    /// <summary>
    /// Created once per helper with parameterless constructors. Their property values serve as
    /// column defaults and read-back fallbacks, and since they are never written, they keep those
    /// values.
    /// </summary>
    private RaldeRen.ProjectFileModel.VariableConfig variableConfigDefaultValues = new RaldeRen.ProjectFileModel.VariableConfig();
    private RaldeRen.ProjectFileModel.ServerConfig serverConfigDefaultValues = new RaldeRen.ProjectFileModel.ServerConfig();

    #endregion private variable ...
  }
}
