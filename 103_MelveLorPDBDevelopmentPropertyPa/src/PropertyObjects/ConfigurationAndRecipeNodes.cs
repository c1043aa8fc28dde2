using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using RaldeRen.Development.PDB;
using SybeRen.PDB;
using SybeRen.PDB.Global;
using SybeRen.PDB.Global.Helper;
using MelveLor.Development;
using MelveLor.Development.Selection.Dialogs;
using MelveLor.PDB.Helper;
namespace MelveLor.PDB.Development.PropertyPages.PropertyObjects {
 //
 // Summary:
 //     PropertyObject class for nodes corresponding to Plug-In system configuration.
 [Serializable]
 public class PlugInSystemConfigurationNode : DataRowObjectBase {
  //
  // Summary:
  //     Creates a new instance of the PlugInSystemConfigurationNode class that creates
  //     properties corresponding to values in the specified System.Data.DataRow.
  //
  // Parameters:
  //   dataPage:
  //     The data page whose elements should be created for the values in dataRow.
  //
  //   dataRow:
  //     The System.Data.DataRow where values should be retrieved from for the properties.
  public PlugInSystemConfigurationNode(IDataPage dataPage, DataRow dataRow) : base(dataPage, dataRow) {
  }

  //
  // Summary:
  //     Gets the array of classes that are responsible for displaying the instance of
  //     the PlugInSystemConfigurationNode.
  public override Type[] EditDialogTypes {
   get {
    return new Type[1] {
     typeof(EditDialogs.Project.Configuration.PlugInSystemConfiguration)
    };
   }
  }

  //
  // Summary:
  //     Checks or Sets if the language configuration is managed by the Plug-In for the
  //     project.
  public bool ManageLanguageConfiguration {
   get {
    // Cast directly, so a DBNull value throws InvalidCastException; the same applies to the other
    // direct casts in this file.
    return (bool)_dataRow["ManageLanguageConfiguration"];
   }
   set {
    _dataRow["ManageLanguageConfiguration"] = value;
    this.OnChanged();
   }
  }

  //
  // Summary:
  //     Checks or Sets if the variable configuration is managed by the Plug-In for the
  //     project.
  public bool ManageVariableConfiguration {
   get {
    return (bool)_dataRow["ManageVariableConfiguration"];
   }
   set {
    _dataRow["ManageVariableConfiguration"] = value;
    this.OnChanged();
   }
  }

  //
  // Summary:
  //     Checks or Sets if the alarm configuration is managed by the Plug-In for the project.
  public bool ManageAlarmConfiguration {
   get {
    return (bool)_dataRow["ManageAlarmConfiguration"];
   }
   set {
    _dataRow["ManageAlarmConfiguration"] = value;
    this.OnChanged();
   }
  }

  //
  // Summary:
  //     Checks or Sets if the trend configuration is managed by the Plug-In for the project.
  public bool ManageTrendConfiguration {
   get {
    return (bool)_dataRow["ManageTrendConfiguration"];
   }
   set {
    _dataRow["ManageTrendConfiguration"] = value;
    this.OnChanged();
   }
  }

  //
  // Summary:
  //     Checks or Sets if the recipe configuration is managed by the Plug-In for the project.
  public bool ManageRecipeConfiguration {
   get {
    return (bool)_dataRow["ManageRecipeConfiguration"];
   }
   set {
    _dataRow["ManageRecipeConfiguration"] = value;
    this.OnChanged();
   }
  }

  //
  // Summary:
  //     Checks or Sets if the user configuration is managed by the Plug-In for the project.
  public bool ManageUserConfiguration {
   get {
    return (bool)_dataRow["ManageUserConfiguration"];
   }
   set {
    _dataRow["ManageUserConfiguration"] = value;
    this.OnChanged();
   }
  }

  //
  // Summary:
  //     Checks or Sets if the Logging configuration is managed by the Plug-In for the
  //     project.
  public bool ManageLoggingConfiguration {
   get {
    return (bool)_dataRow["ManageLoggingConfiguration"];
   }
   set {
    _dataRow["ManageLoggingConfiguration"] = value;
    this.OnChanged();
   }
  }

  //
  // Summary:
  //     Checks or Sets if the project configuration is managed by the Plug-In for the
  //     project.
  public bool ManageProjectConfiguration {
   get {
    return (bool)_dataRow["ManageProjectConfiguration"];
   }
   set {
    _dataRow["ManageProjectConfiguration"] = value;
    this.OnChanged();
   }
  }

  //
  // Summary:
  //     This event is called when the user saved his changes.
  protected override void OnChangesApplied() {
   base.OnChangesApplied();
   // Runs only after the base has applied the saved changes, so the row already holds the new
   // ManageProjectConfiguration value. When a multi-server server project stops managing its
   // project configuration through the Plug-In, multi-server use is switched off in the server
   // projects configuration. The check needs a project with project info, a client/server
   // multi-server Plug-In option, a server project, ManageProjectConfiguration false and
   // IsMultiServer currently true. IsMultiServer is read with false as the default when no value
   // is found.
   if (base.Project?.ProjectInfo != null && ((IProjectInfo)base.Project.ProjectInfo).PlugInSupportOption.IsClientServerMultiServer() && ((IProjectInfo)base.Project.ProjectInfo).ProjectType == ProjectTypes.ServerProject && !ManageProjectConfiguration && (bool)BaseService.GetServerProjectsConfigValue(base.Project.Communicator, "IsMultiServer", false)) {
    // The user server name is read before IsMultiServer is cleared; it defaults to an empty
    // string, and an empty string matches neither name below.
    string userServerName = (string)BaseService.GetServerProjectsConfigValue(base.Project.Communicator, "UserServerName", string.Empty);
    BaseService.SetServerProjectsConfigValue(base.Project.Communicator, "IsMultiServer", false);
    // "UserServer" is the name that IsMultiServer = true forces on
    // ServerProjectsConfigurationNode. Resetting it to "Server1" mirrors what that setter does
    // when multi-server is turned off. Any other user server name is left as it is.
    if (userServerName == "UserServer") {
     BaseService.SetServerProjectsConfigValue(base.Project.Communicator, "UserServerName", "Server1");
    }
   }
  }
 }

 //
 // Summary:
 //     PropertyObject class for nodes corresponding to runtime configuration.
 [Serializable]
 public class RuntimeConfigurationNode : DataRowObjectBase {
  //
  // Summary:
  //     Creates a new instance of the RuntimeConfigurationNode class that creates properties
  //     corresponding to values in the specified System.Data.DataRow.
  //
  // Parameters:
  //   dataPage:
  //     The data page whose elements should be created for the values in dataRow.
  //
  //   dataRow:
  //     The System.Data.DataRow where values should be retrieved from for the properties.
  public RuntimeConfigurationNode(IDataPage dataPage, DataRow dataRow) : base(dataPage, dataRow) {
  }

  /// <summary>
  /// Two pages are shown; the second covers compatibility settings.
  /// </summary>
  public override Type[] EditDialogTypes {
   get {
    return new Type[2] {
     typeof(EditDialogs.DataAccess.Configuration),
     typeof(MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.ConfigurationCompatibility)
    };
   }
  }

  //
  // Summary:
  //     Checks or Sets if all variable values should be read at loading phase step not
  //     before idle phase step.
  public bool ReadAllItemsOnStartUp {
   get {
    return (bool)_dataRow["ReadAllItemsOnStartUp"];
   }
   set {
    _dataRow["ReadAllItemsOnStartUp"] = value;
    this.OnChanged();
   }
  }

  //
  // Summary:
  //     Checks or Sets if each remote client should have own runtime thread
  public bool OneThreadPerClient {
   get {
    return (bool)_dataRow["OneThreadPerClient"];
   }
   set {
    _dataRow["OneThreadPerClient"] = value;
    this.OnChanged();
   }
  }

  //
  // Summary:
  //     Checks or Sets if project server extensions (extensions of the runtime project
  //     with the runtime functions of the server) are enabled.
  public bool ProjectServerExtensionsEnabled {
   get {
    return (bool)_dataRow["ProjectServerExtensionsEnabled"];
   }
   set {
    _dataRow["ProjectServerExtensionsEnabled"] = value;
    this.OnChanged();
   }
  }

  public int IdleTime {
   get {
    // Stored in the "idle" column.
    return (int)_dataRow["idle"];
   }
   set {
    _dataRow["idle"] = value;
    this.OnChanged();
   }
  }

  public int MainCycle {
   get {
    // Stored in the "cycle" column.
    return (int)_dataRow["cycle"];
   }
   set {
    _dataRow["cycle"] = value;
    this.OnChanged();
   }
  }

  //
  // Summary:
  //     Checks or Sets if runtime data (historical data) should be stored encrypted.
  public bool EncryptRuntimeData {
   get {
    return (bool)_dataRow["EncryptData"];
   }
   set {
    _dataRow["EncryptData"] = value;
    this.OnChanged();
   }
  }

  //
  // Summary:
  //     Checks or Sets if runtime data (historical data) should be stored with official
  //     variable name in file.
  public bool StorageWithNames {
   get {
    return (bool)_dataRow["StorageWithNames"];
   }
   set {
    _dataRow["StorageWithNames"] = value;
    this.OnChanged();
   }
  }

  public bool EnableStringArrays {
   get {
    return (bool)_dataRow["EnableStringArrays"];
   }
   set {
    _dataRow["EnableStringArrays"] = value;
    this.OnChanged();
   }
  }

  //
  // Summary:
  //     Time in days the certificate for OPC UA is valid.
  public int CertificateValidTime {
   get {
    return (int)_dataRow["CertificateValidTime"];
   }
   set {
    _dataRow["CertificateValidTime"] = value;
    this.OnChanged();
   }
  }

  //
  // Summary:
  //     Checks or Sets if the Ralderen OPC UA server is accessible via OPC UA.
  public bool AllowAccessRaldeRenOPCUAServer {
   get {
    return (bool)_dataRow["AllowAccessRaldeRenOPCUAServer"];
   }
   set {
    _dataRow["AllowAccessRaldeRenOPCUAServer"] = value;
    this.OnChanged();
   }
  }

  //
  // Summary:
  //     The idle time the VW32 driver uses.
  public int VW32DriverIdleTime {
   get {
    // Stored in the "WaitForDeviceEvent" column.
    return (int)_dataRow["WaitForDeviceEvent"];
   }
   set {
    _dataRow["WaitForDeviceEvent"] = value;
    this.OnChanged();
   }
  }

  //
  // Summary:
  //     Configures whether the menu entry is disabled or not.
  public bool DisableVariablesDialog {
   // TryToGet tolerates a missing column, unlike the direct casts used for the other flags.
   get {
    return DataRowObjectHelper<bool>.TryToGet(_dataRow, "DisableVariablesDialog");
   }
   set {
    _dataRow["DisableVariablesDialog"] = value;
    this.OnChanged();
   }
  }

  //
  // Summary:
  //     Configures whether the menu entry is disabled or not.
  public bool DisableStartStopExitMenu {
   get {
    return DataRowObjectHelper<bool>.TryToGet(_dataRow, "DisableStartStopExitMenu");
   }
   set {
    _dataRow["DisableStartStopExitMenu"] = value;
    this.OnChanged();
   }
  }

  //
  // Summary:
  //     Configures whether the menu entry is disabled or not.
  public bool DisableConfigurationDialog {
   get {
    return DataRowObjectHelper<bool>.TryToGet(_dataRow, "DisableConfigurationDialog");
   }
   set {
    _dataRow["DisableConfigurationDialog"] = value;
    this.OnChanged();
   }
  }

  //
  // Summary:
  //     The folder the runtime keeps its data in.
  public string RuntimeDataDirectory {
   get {
    return DataRowObjectHelper<string>.TryToGet(_dataRow, "DataDirectory");
   }
   set {
    _dataRow["DataDirectory"] = value;
    this.OnChanged();
   }
  }

  //
  // Summary:
  //     Configures the encryption password..
  public string RuntimeDataEncryptionPassword {
   get {
    // The stored "Encryption" value is decoded using the project name and version. If either
    // changes, the stored value was produced with different inputs. Both accessors require Project
    // and ProjectInfo to be non-null.
    return SybeRen.PDB.AccessHelper.TcfgSystemHelper.GetAccessStringD(DataRowObjectHelper<string>.TryToGet(_dataRow, "Encryption"), ((IProjectInfo)base.Project.ProjectInfo).ProjectName, ((IProjectInfo)base.Project.ProjectInfo).Version);
   }
   set {
    // Encoded with the same project name and version that the getter uses to decode it.
    _dataRow["Encryption"] = SybeRen.PDB.AccessHelper.TcfgSystemHelper.GetAccessStringE(value, ((IProjectInfo)base.Project.ProjectInfo).ProjectName, ((IProjectInfo)base.Project.ProjectInfo).Version);
    this.OnChanged();
   }
  }

        // The members below are taken from 105's copy of this class; its pages use them.
        /// <summary>
        /// Each getter casts directly, so a DBNull in the column throws.
        /// </summary>
        public int BlinkCycle 
		{
			get { return (int)_dataRow["BlinkCycle"]; }
			set { _dataRow["BlinkCycle"] = value; OnChanged(); }
		}

		public int ToggleAlarmLineCycle 
		{
			get { return (int)_dataRow["ToggleAlarmLineCycle"]; }
			set { _dataRow["ToggleAlarmLineCycle"] = value; OnChanged(); }
		}

		public bool TopAlarmToggleNormal 
		{
			get { return (bool)_dataRow["TopAlarmToggleNormal"]; }
			set { _dataRow["TopAlarmToggleNormal"] = value; OnChanged(); }
		}

		/// <summary>
		/// The column names here, NewLimitEvents and NewUnitConversion, differ from the Extended...
		/// names used by ClientConfigurationNode.
		/// </summary>
		public bool NewLimitEvents 
		{
			get { return (bool)_dataRow["NewLimitEvents"]; }
			set { _dataRow["NewLimitEvents"] = value; OnChanged(); }
		}

		public bool NewUnitConversion 
		{
			get { return (bool)_dataRow["NewUnitConversion"]; }
			set { _dataRow["NewUnitConversion"] = value; OnChanged(); }
		}

		public bool OptimizedItemActivation 
		{
			get { return (bool)_dataRow["OptimizedItemActivation"]; }
			set { _dataRow["OptimizedItemActivation"] = value; OnChanged(); }
		}
 }

//
// Summary:
//     PropertyObject class for nodes corresponding to server project configuration.
[Serializable]
public class ServerProjectConfigurationNode : DataRowObjectBase {
  private bool isRedundanceEnabled;

  //
  // Summary:
  //     Creates a new instance of the MelveLor.PDB.Development.PropertyPages.PropertyObjects.ServerProjectConfigurationNode
  //     class that creates properties corresponding to values in the specified System.Data.DataRow.
  //
  // Parameters:
  //   dataPage:
  //     The data page whose elements should be created for the values in dataRow.
  //
  //   dataRow:
  //     The System.Data.DataRow where values should be retrieved from for the properties.
  public ServerProjectConfigurationNode(IDataPage dataPage, DataRow dataRow) : base(dataPage, dataRow) {
   // Redundancy counts as enabled when a slave computer name is stored; a null or empty name
   // leaves it false. The flag is set only here and through IsRedundanceEnabled, and is never
   // written back to the row.
   if (!string.IsNullOrEmpty(ComputerNameSlave)) {
    isRedundanceEnabled = true;
   }
  }

  //
  // Summary:
  //     Gets the array of classes that are responsible for displaying the instance of
  //     the MelveLor.PDB.Development.PropertyPages.PropertyObjects.ServerProjectConfigurationNode.
  public override Type[] EditDialogTypes {
   get {
    return new Type[3] {
     typeof(EditDialogs.Project.Configuration.Server.ServerProject),
     typeof(EditDialogs.Project.Configuration.Server.ServerProjectCommunication),
     typeof(EditDialogs.Project.Configuration.Server.RedundanceServer)
    };
   }
  }

  //
  // Summary:
  //     Sets or gets the Server name.
  public string Name {
   get {
    return (string)_dataRow["Name"];
   }
   set {
    _dataRow["Name"] = value;
    this.OnChanged();
   }
  }

  //
  // Summary:
  //     Sets or gets the Server computer name.
  public string ComputerName {
   get {
    // A DBNull column is returned as an empty string, so callers never receive null for a missing
    // value.
    if (_dataRow["ServerComputerName"] != DBNull.Value) {
     return (string)_dataRow["ServerComputerName"];
    }
    return "";
   }
   // The name is handed to the computer name selection list before it is stored in the row.
   set {
    FSelectComputerName.AddComputerName(value);
    _dataRow["ServerComputerName"] = value;
    this.OnChanged();
   }
  }

  //
  // Summary:
  //     Sets or gets the name of the project runnig on the server.
  public string ProjectName {
   get {
    if (_dataRow["ServerProject"] != DBNull.Value) {
     return (string)_dataRow["ServerProject"];
    }
    return "";
   }
   set {
    _dataRow["ServerProject"] = value;
    this.OnChanged();
   }
  }

  //
  // Summary:
  //     Sets or gets the TCP/IP port for connection by the server.
  public int ServerPort {
   get {
    return (int)_dataRow["ServerPort"];
   }
   set {
    _dataRow["ServerPort"] = value;
    this.OnChanged();
   }
  }

  //
  // Summary:
  //     Sets or gets the name of the Slave server computer.
  public string ComputerNameSlave {
   get {
    if (_dataRow["SlaveComputerName"] == DBNull.Value) {
     return string.Empty;
    }
    return (string)_dataRow["SlaveComputerName"];
   }
   set {
    FSelectComputerName.AddComputerName(value);
    _dataRow["SlaveComputerName"] = value;
    this.OnChanged();
   }
  }

  //
  // Summary:
  //     Sets or gets the name of the project runnig on the Slave server.
  public string ProjectNameSlave {
   // Reads and writes the same "ServerProject" column as ProjectName, so master and slave always
   // show the same project name, and setting either one overwrites the other.
   get {
    if (_dataRow["ServerProject"] == DBNull.Value) {
     return string.Empty;
    }
    return (string)_dataRow["ServerProject"];
   }
   set {
    _dataRow["ServerProject"] = value;
    this.OnChanged();
   }
  }

  //
  // Summary:
  //     Sets or gets the TCP/IP port for connection of the Slave server.
  public int ServerPortSlave {
   get {
    return (int)_dataRow["SlaveServerPort"];
   }
   set {
    _dataRow["SlaveServerPort"] = value;
    this.OnChanged();
   }
  }

  //
  // Summary:
  //     Sets or gets if the slave server is connected at startup.
  public bool ConnectSlaveAtStartUp {
   get {
    return (bool)_dataRow["ConnectSlaveAtStartUp"];
   }
   set {
    _dataRow["ConnectSlaveAtStartUp"] = value;
    this.OnChanged();
   }
  }

  //
  // Summary:
  //     Sets or gets the timeout for the communication from the server to the slave server.
  public int ConnectionTimeout {
   get {
    return (int)_dataRow["ConnectionTimeout"];
   }
   set {
    _dataRow["ConnectionTimeout"] = value;
    this.OnChanged();
   }
  }

  public int RPCTimeOut {
   get {
    return (int)_dataRow["RPCTimeOut"];
   }
   set {
    _dataRow["RPCTimeOut"] = value;
    this.OnChanged();
   }
  }

  //
  // Summary:
  //     Sets or gets the maximum marker to reconnect communication to the slave server.
  public int MaxReconnect {
   get {
    // A DBNull column reads as 0. Other numeric columns in this class are cast directly and throw
    // InvalidCastException on DBNull.
    if (_dataRow["MaxReconnect"] != DBNull.Value) {
     return (int)_dataRow["MaxReconnect"];
    }
    return 0;
   }
   set {
    _dataRow["MaxReconnect"] = value;
    this.OnChanged();
   }
  }

  //
  // Summary:
  //     Sets or gets the number of connection attempts.
  public int ConnectionAttempts {
   get {
    return (int)_dataRow["ConnectionAttempts"];
   }
   set {
    _dataRow["ConnectionAttempts"] = value;
    this.OnChanged();
   }
  }

  //
  // Summary:
  //     Sets or gets the time between connections.
  public int SlaveConnectDelay {
   get {
    return (int)_dataRow["SlaveConnectDelay"];
   }
   set {
    _dataRow["SlaveConnectDelay"] = value;
    this.OnChanged();
   }
  }

  //
  // Summary:
  //     Sets or gets the export into standard variables during the Slave’s startup.
  public int VariableInitializationDelay {
   get {
    return (int)_dataRow["VariableInitializationDelay"];
   }
   set {
    _dataRow["VariableInitializationDelay"] = value;
    this.OnChanged();
   }
  }

  /// <summary>
  /// Raised only from the IsRedundanceEnabled setter.
  /// </summary>
  public event EventHandler RedundanceServerChanged;

  /// <summary>
  /// Held only in memory. Setting it does not call OnChanged, so it does not mark the row as
  /// edited. It raises RedundanceServerChanged on every assignment, even when the value stays the
  /// same.
  /// </summary>
  public bool IsRedundanceEnabled {
   get {
    return isRedundanceEnabled;
   }
   set {
    isRedundanceEnabled = value;
    if (RedundanceServerChanged != null) {
     RedundanceServerChanged(this, EventArgs.Empty);
    }
   }
  }

        // The members below are taken from 105's copy of this class; its pages use them.
        /// <summary>
        /// A direct cast to ushort. The column must hold a UInt16, not an int.
        /// </summary>
        public ushort ClientPort
        {
            get { return (ushort)_dataRow["ClientPort"]; }
            set { _dataRow["ClientPort"] = value; OnChanged(); }
        }

        public ushort ClientPortSlave
        {
            get { return (ushort)_dataRow["SlaveClientPort"]; }
            set { _dataRow["SlaveClientPort"] = value; OnChanged(); }
        }

        public string BindToNIC
        {
            get { return (string)_dataRow["BindToNIC"]; }
            // Network card names are registered with FSelectComputerName in the same way as
            // computer names.
            set { SybeRen.PDB.Global.Helper.FSelectComputerName.AddComputerName(value); _dataRow["BindToNIC"] = value; OnChanged(); }
        }

        public string BindToNICSlave
        {
            get { return (string)_dataRow["SlaveBindToNIC"]; }
            set { SybeRen.PDB.Global.Helper.FSelectComputerName.AddComputerName(value); _dataRow["SlaveBindToNIC"] = value; OnChanged(); }
        }

        public bool ReconnectOnError
        {
            get { return (bool)_dataRow["ReconnectOnError"]; }
            set { _dataRow["ReconnectOnError"] = value; OnChanged(); }
        }
 }

 //
 // Summary:
 //     PropertyObject class for nodes corresponding to license information.
 public class LicenseInformationNode : DataRowObjectBase {
  //
  // Summary:
  //     Creates a new instance of the MelveLor.PDB.Development.PropertyPages.PropertyObjects.LicenseInformationNode
  //     class that creates properties corresponding to values in the specified System.Data.DataRow.
  //
  // Parameters:
  //   dataPage:
  //     The data page whose elements should be created for the values in dataRow.
  //
  //   dataRow:
  //     The System.Data.DataRow where values should be retrieved from for the properties.
  public LicenseInformationNode(IDataPage dataPage, DataRow dataRow) : base(dataPage, dataRow) {
  }

  //
  // Summary:
  //     Gets the array of classes that are responsible for displaying the instance of
  //     the MelveLor.PDB.Development.PropertyPages.PropertyObjects.LicenseInformationNode.
  public override Type[] EditDialogTypes {
   // Returns null when there is no project info. Licence projects get only the information page;
   // all other project types also get the project-specific page.
   get {
    if (base.Project?.ProjectInfo == null) {
     return null;
    }
    if (((IProjectInfo)base.Project.ProjectInfo).ProjectType == ProjectTypes.License) {
     return new Type[1] {
      typeof(EditDialogs.Project.Configuration.LicenseInformations)
     };
    }
    return new Type[2] {
     typeof(EditDialogs.Project.Configuration.LicenseInformations),
     typeof(EditDialogs.Project.Configuration.LicenseSpecific)
    };
   }
  }

  //
  // Summary:
  //     Sets or gets the CN of the license.
  public string LicenseCustomer {
   get {
    return (string)_dataRow["CN"];
   }
   set {
    _dataRow["CN"] = value;
    this.OnChanged();
   }
  }

  //
  // Summary:
  //     Sets or gets the license key.
  public string LicenseKey {
   get {
    return (string)_dataRow["CK"];
   }
   set {
    _dataRow["CK"] = value;
    this.OnChanged();
   }
  }
 }

 //
 // Summary:
 //     PropertyObject class for nodes corresponding to server projects configuration.
 [Serializable]
 public class ServerProjectsConfigurationNode : DataRowObjectBase {
  //
  // Summary:
  //     Creates a new instance of the MelveLor.PDB.Development.PropertyPages.PropertyObjects.ServerProjectsConfigurationNode
  //     class that creates properties corresponding to values in the specified System.Data.DataRow.
  //
  // Parameters:
  //   dataPage:
  //     The data page whose elements should be created for the values in dataRow.
  //
  //   dataRow:
  //     The System.Data.DataRow where values should be retrieved from for the properties.
  public ServerProjectsConfigurationNode(IDataPage dataPage, DataRow dataRow) : base(dataPage, dataRow) {
  }

  //
  // Summary:
  //     Gets the array of classes that are responsible for displaying the instance of
  //     the MelveLor.PDB.Development.PropertyPages.PropertyObjects.ServerProjectsConfigurationNode.
  public override Type[] EditDialogTypes {
   get {
    // Dialog pages are offered only for a client/server multi-server Plug-In option. In every
    // other case, and when there is no project info, the result is null rather than an empty
    // array, so callers must handle null.
    if ((object)base.Project?.ProjectInfo != null && ((IProjectInfo)base.Project.ProjectInfo).PlugInSupportOption.IsClientServerMultiServer()) {
     List<Type> dialogTypes = new List<Type>();
     if (((IProjectInfo)base.Project.ProjectInfo).ProjectType == ProjectTypes.ClientProject) {
      dialogTypes.Add(typeof(EditDialogs.Project.Configuration.Server.ServerProjects));
      return dialogTypes.ToArray();
     }
     // A server project gets the page only while the Plug-In system configuration says the Plug-In
     // manages the project configuration; the value defaults to false when it is not found. This
     // is the same switch whose clearing turns multi-server off in
     // PlugInSystemConfigurationNode.OnChangesApplied.
     if (((IProjectInfo)base.Project.ProjectInfo).ProjectType == ProjectTypes.ServerProject && (bool)BaseService.GetPlugInSystemConfigurationValue(base.Project.Communicator, "ManageProjectConfiguration", false)) {
      dialogTypes.Add(typeof(EditDialogs.Project.Configuration.Server.ServerProjects));
      return dialogTypes.ToArray();
     }
    }
    // Every other project type, including a server project whose project configuration the Plug-In
    // does not manage, gets no pages.
    return null;
   }
  }

  /// <summary>
  /// Raised by the IsMultiServer setter before OnChanged.
  /// </summary>
  public event EventHandler IsMultiServerChanged;

  //
  // Summary:
  //     Sets or gets if Multi Server usage.
  public bool IsMultiServer {
   get {
    return (bool)_dataRow["IsMultiServer"];
   }
   set {
    _dataRow["IsMultiServer"] = value;
    // The row value is written first, so handlers and OnChanged see the new state. The user server
    // name is renamed only under the client/server multi-server option. Under any other option the
    // flag changes and the name stays as it is.
    if (base.Project != null && base.Project.ProjectInfo != null && ((IProjectInfo)base.Project.ProjectInfo).PlugInSupportOption.IsClientServerMultiServer()) {
     // Leaving multi-server mode: the reserved "UserServer" name is replaced by "Server1". Any
     // other name is kept.
     if (!value && UserServerName == "UserServer") {
      UserServerName = "Server1";
     }
     // Entering multi-server mode always forces "UserServer". Each rename goes through the
     // UserServerName setter, so OnChanged can fire twice for one assignment.
     if (value && UserServerName != "UserServer") {
      UserServerName = "UserServer";
     }
    }
    // IsMultiServerChanged is raised after the name adjustment, so listeners read the final
    // UserServerName.
    if (IsMultiServerChanged != null) {
     IsMultiServerChanged(this, EventArgs.Empty);
    }
    this.OnChanged();
   }
  }


  //
  // Summary:
  //     Configures if the server name is added with the server name.
  public bool UseDefaultServerNameAsPrefix {
   get {
    return (bool)_dataRow["UseDefaultServerNameAsPrefix"];
   }
   set {
    _dataRow["UseDefaultServerNameAsPrefix"] = value;
    this.OnChanged();
   }
  }

  //
  // Summary:
  //     Configures the default server name to add with to the variable names.
  public string DefaultServerName {
   get {
    return (string)_dataRow["DefaultServerName"];
   }
   set {
    _dataRow["DefaultServerName"] = value;
    this.OnChanged();
   }
  }

  //
  // Summary:
  //     Configures the default server name to add with to the variable names for user
  //     variables.
  public string UserServerName {
   get {
    return (string)_dataRow["UserServerName"];
   }
   set {
    _dataRow["UserServerName"] = value;
    this.OnChanged();
   }
  }

  //
  // Summary:
  //     Configures the server names for alarm filtering.
  public string FilterServerNamesAlarms {
   get {
    return (string)_dataRow["FilterServerNamesAlarms"];
   }
   set {
    _dataRow["FilterServerNamesAlarms"] = value;
    this.OnChanged();
   }
  }

  //
  // Summary:
  //     Configures the server names for Logging filtering.
  public string FilterServerNamesLogging {
   get {
    return (string)_dataRow["FilterServerNamesLogging"];
   }
   set {
    _dataRow["FilterServerNamesLogging"] = value;
    this.OnChanged();
   }
  }

  //
  // Summary:
  //     Configures the default server for variables.
  public string DefaultServerVariables {
   get {
    return (string)_dataRow["DefaultServerVariables"];
   }
   set {
    _dataRow["DefaultServerVariables"] = value;
    this.OnChanged();
   }
  }

  //
  // Summary:
  //     Configures the default server for texts.
  public string DefaultServerTexts {
   get {
    return (string)_dataRow["DefaultServerTexts"];
   }
   set {
    _dataRow["DefaultServerTexts"] = value;
    this.OnChanged();
   }
  }

  public string DefaultServerAlarms {
   get {
    return (string)_dataRow["DefaultServerAlarms"];
   }
   set {
    _dataRow["DefaultServerAlarms"] = value;
    this.OnChanged();
   }
  }

  public string DefaultServerTrends {
   get {
    return (string)_dataRow["DefaultServerTrends"];
   }
   set {
    _dataRow["DefaultServerTrends"] = value;
    this.OnChanged();
   }
  }

  public string DefaultServerRecipes {
   get {
    return (string)_dataRow["DefaultServerRecipes"];
   }
   set {
    _dataRow["DefaultServerRecipes"] = value;
    this.OnChanged();
   }
  }

  public string DefaultServerLogging {
   get {
    return (string)_dataRow["DefaultServerLogging"];
   }
   set {
    _dataRow["DefaultServerLogging"] = value;
    this.OnChanged();
   }
  }
 }

 //
 // Summary:
 //     PropertyObject class for nodes corresponding to Recipe system configuration.
 [Serializable]
 public class RecipeSystemConfigurationNode : DataRowObjectBase, RaldeRen.Development.PDB.IPlugInDataRowExtension {
  //
  // Summary:
  //     Creates a new instance of the MelveLor.PDB.Development.PropertyPages.PropertyObjects.RecipeSystemConfigurationNode
  //     class that creates properties corresponding to values in the specified System.Data.DataRow.
  //
  // Parameters:
  //   dataPage:
  //     The data page whose elements should be created for the values in dataRow.
  //
  //   dataRow:
  //     The System.Data.DataRow where values should be retrieved from for the properties.
  public RecipeSystemConfigurationNode(IDataPage dataPage, DataRow dataRow) : base(dataPage, dataRow) {
  }

  //
  // Summary:
  //     Gets the array of classes that are responsible for displaying the instance of
  //     the MelveLor.PDB.Development.PropertyPages.PropertyObjects.RecipeSystemConfigurationNode.
  public override Type[] EditDialogTypes {
   get {
    return new Type[2] {
     typeof(EditDialogs.Recipe.Configuration),
     typeof(MelveLor.PDB.Shared.PlugIn.Controls.Common)
    };
   }
  }

  /// <summary>
  /// Gives Plug-Ins access to columns by name. An unknown column returns defaultValue, and a DBNull
  /// value is returned as it is.
  /// </summary>
  public object GetPlugInValue(string name, object defaultValue) {
   if (_dataRow.Table.Columns.Contains(name)) {
    return _dataRow[name];
   }
   return defaultValue;
  }

  /// <summary>
  /// A name that has no column is silently ignored, and OnChanged is not raised for it.
  /// </summary>
  public void SetPlugInValue(string name, object value) {
   if (_dataRow.Table.Columns.Contains(name)) {
    _dataRow[name] = value;
    this.OnChanged();
   }
  }

  //
  // Summary:
  //     Configures the maximum number of parallel jobs.
  public int MaxConcurrentOrders {
   get {
    return (int)_dataRow["maxconcurrentorders"];
   }
   set {
    _dataRow["maxconcurrentorders"] = value;
    this.OnChanged();
   }
  }

  //
  // Summary:
  //     Configures the file write mode.
  public RecipeFileModes FileMode {
   get {
    // The column holds an int. Any stored number is cast to the enum, even one with no named
    // member.
    return (RecipeFileModes)(int)_dataRow["filemode"];
   }
   set {
    _dataRow["filemode"] = (int)value;
    this.OnChanged();
   }
  }


  //
  // Summary:
  //     Configures the sort mode.
  public SortMode SortMode {
   get {
    // Stored as an int, with the same unchecked cast as FileMode.
    return (SortMode)(int)_dataRow["SortMode"];
   }
   set {
    _dataRow["SortMode"] = (int)value;
    this.OnChanged();
   }
  }
 }

 //
 // Summary:
 //     PropertyObject class for nodes corresponding to recipe configuration.
 [Serializable]
 public class RecipeNode : DataRowObjectBase, RaldeRen.Development.PDB.IPlugInDataRowExtension {
  //
  // Summary:
  //     Creates a new instance of the MelveLor.PDB.Development.PropertyPages.PropertyObjects.RecipeNode
  //     class that creates properties corresponding to values in the specified System.Data.DataRow.
  //
  // Parameters:
  //   dataPage:
  //     The data page whose elements should be created for the values in dataRow.
  //
  //   dataRow:
  //     The System.Data.DataRow where values should be retrieved from for the properties.
  public RecipeNode(IDataPage dataPage, DataRow dataRow) : base(dataPage, dataRow) {
  }

  //
  // Summary:
  //     Gets the array of classes that are responsible for displaying the instance of
  //     the MelveLor.PDB.Development.PropertyPages.PropertyObjects.RecipeNode.
  public override Type[] EditDialogTypes {
   get {
    // The order of the page types is the order in which the pages are listed.
    return new Type[5] {
     typeof(EditDialogs.Recipe.Recipes.New.Common),
     typeof(EditDialogs.Recipe.Recipes.New.FileOptions),
     typeof(EditDialogs.Recipe.Recipes.New.Transfer),
     typeof(EditDialogs.Recipe.Recipes.New.Automation),
     typeof(MelveLor.PDB.Shared.PlugIn.Controls.Common)
    };
   }
  }

  /// <summary>
  /// Gives Plug-Ins access to columns by name. An unknown column returns defaultValue, and a DBNull
  /// value is returned as it is.
  /// </summary>
  public object GetPlugInValue(string name, object defaultValue) {
   if (_dataRow.Table.Columns.Contains(name)) {
    return _dataRow[name];
   }
   return defaultValue;
  }

  /// <summary>
  /// A name that has no column is silently ignored, and OnChanged is not raised for it.
  /// </summary>
  public void SetPlugInValue(string name, object value) {
   if (_dataRow.Table.Columns.Contains(name)) {
    _dataRow[name] = value;
    this.OnChanged();
   }
  }

  //
  // Summary:
  //     Configures if the recipe should be active.
  [Category("Standard")]
  public bool DefinitionActive {
   get {
    return (bool)_dataRow["Enabled"];
   }
   set {
    _dataRow["Enabled"] = value;
    this.OnChanged();
   }
  }

  //
  // Summary:
  //     Configures the description of the recipe.
  [Category("Standard")]
  public string Comment {
   get {
    return DataRowObjectHelper<string>.TryToGet(_dataRow, "Comment");
   }
   set {
    _dataRow["Comment"] = value;
    this.OnChanged();
   }
  }

  //
  // Summary:
  //     Configures the name of the recipe.
  [Category("Standard")]
  public string Name {
   get {
    return DataRowObjectHelper<string>.TryToGet(_dataRow, "Name");
   }
   set {
    _dataRow["Name"] = value;
    this.OnChanged();
   }
  }

  /// <summary>
  /// Stored in the "LanguageText" column.
  /// </summary>
  [Category("Standard")]
  public string LocalizedText {
   get {
    return DataRowObjectHelper<string>.TryToGet(_dataRow, "LanguageText");
   }
   set {
    _dataRow["LanguageText"] = value;
    this.OnChanged();
   }
  }

  //
  // Summary:
  //     Configures the recipe parameter.
  [Browsable(false)]
  public string ParamNames {
   get {
    return DataRowObjectHelper<string>.TryToGet(_dataRow, "ParamNames");
   }
   set {
    _dataRow["ParamNames"] = value;
    this.OnChanged();
   }
  }

  //
  // Summary:
  //     Configures path for recipes.
  [Category("Standard")]
  public string FilePath {
   get {
    return DataRowObjectHelper<string>.TryToGet(_dataRow, "FilePath");
   }
   set {
    _dataRow["FilePath"] = value;
    this.OnChanged();
   }
  }

  //
  // Summary:
  //     Configures the 2 char extension for recipe filenames.
  [Category("Standard")]
  public string FileExtension {
   get {
    return DataRowObjectHelper<string>.TryToGet(_dataRow, "FileExtension");
   }
   set {
    // The extension is capped at two characters; for example "rcp" is stored as "rc". A null value
    // throws NullReferenceException here.
    if (value.Length <= 2) {
     _dataRow["FileExtension"] = value;
    } else {
     _dataRow["FileExtension"] = value.Substring(0, 2);
    }
    this.OnChanged();
   }
  }

  //
  // Summary:
  //     Configures the name variable for recipes.
  [Category("Standard")]
  public string RecipeFileName {
   get {
    return DataRowObjectHelper<string>.TryToGet(_dataRow, "VarRecipeName");
   }
   set {
    _dataRow["VarRecipeName"] = value;
    this.OnChanged();
   }
  }

  //
  // Summary:
  //     Configures the Description variable.
  [Category("Standard")]
  public string DescriptionVariable {
   get {
    return DataRowObjectHelper<string>.TryToGet(_dataRow, "VarDescription");
   }
   set {
    _dataRow["VarDescription"] = value;
    this.OnChanged();
   }
  }

  //
  // Summary:
  //     Configures the variable for the recipe name of the process image.
  [Category("Standard")]
  public string VarRecipeNamePLC {
   get {
    return DataRowObjectHelper<string>.TryToGet(_dataRow, "VarNameProcess");
   }
   set {
    _dataRow["VarNameProcess"] = value;
    this.OnChanged();
   }
  }

  //
  // Summary:
  //     Configures the variable for the recipe name of the buffer.
  [Category("Standard")]
  public string VarRecipeNameBuffer {
   get {
    return DataRowObjectHelper<string>.TryToGet(_dataRow, "VarNameBuffer");
   }
   set {
    _dataRow["VarNameBuffer"] = value;
    this.OnChanged();
   }
  }

  //
  // Summary:
  //     Configures the variable for the variable(s) to save.
  [Category("Extended")]
  public string SaveTrigger {
   get {
    return DataRowObjectHelper<string>.TryToGet(_dataRow, "VarSave");
   }
   set {
    _dataRow["VarSave"] = value;
    this.OnChanged();
   }
  }

  //
  // Summary:
  //     Configures the variable for the variable(s) to load.
  [Category("Extended")]
  public string LoadTrigger {
   get {
    return DataRowObjectHelper<string>.TryToGet(_dataRow, "VarLoad");
   }
   set {
    _dataRow["VarLoad"] = value;
    this.OnChanged();
   }
  }

  //
  // Summary:
  //     Configures the variable for to read the data.
  [Category("Extended")]
  public string ReadTrigger {
   get {
    return DataRowObjectHelper<string>.TryToGet(_dataRow, "VarRead");
   }
   set {
    _dataRow["VarRead"] = value;
    this.OnChanged();
   }
  }

  //
  // Summary:
  //     Configures the variable for to write data
  [Category("Extended")]
  public string WriteTrigger {
   get {
    return DataRowObjectHelper<string>.TryToGet(_dataRow, "VarWrite");
   }
   set {
    _dataRow["VarWrite"] = value;
    this.OnChanged();
   }
  }

  public string InitialRecipeName {
   get {
    return DataRowObjectHelper<string>.TryToGet(_dataRow, "InitialRecipeName");
   }
   set {
    _dataRow["InitialRecipeName"] = value;
    this.OnChanged();
   }
  }

  public string InitialRecipeDescription {
   get {
    return DataRowObjectHelper<string>.TryToGet(_dataRow, "InitialRecipeDescription");
   }
   set {
    _dataRow["InitialRecipeDescription"] = value;
    this.OnChanged();
   }
  }

  public string SendTrigger {
   get {
    return DataRowObjectHelper<string>.TryToGet(_dataRow, "VarSend");
   }
   set {
    _dataRow["VarSend"] = value;
    this.OnChanged();
   }
  }

  //
  // Summary:
  //     Configures the standard factor for scaling the data.
  [Category("Extended")]
  public double StandardFactor {
   // The column must hold a double; any other boxed numeric type throws InvalidCastException on
   // unboxing.
   get {
    return (double)_dataRow["StandardValue"];
   }
   set {
    _dataRow["StandardValue"] = value;
    this.OnChanged();
   }
  }

  //
  // Summary:
  //     Configures the preset values for the scaled data.
  [Category("Extended")]
  public string ScheduledFactorVariable {
   get {
    return DataRowObjectHelper<string>.TryToGet(_dataRow, "VarSetValue");
   }
   set {
    _dataRow["VarSetValue"] = value;
    this.OnChanged();
   }
  }

  //
  // Summary:
  //     Configures the activation of the changelogging for the recipe.
  [Category("Options")]
  public bool ActivateChangeLogging {
   get {
    return (bool)_dataRow["SaveChanges"];
   }
   set {
    _dataRow["SaveChanges"] = value;
    this.OnChanged();
   }
  }

  //
  // Summary:
  //     Configures the activation of recipe file encryption.
  [Category("Options")]
  public bool ProtectRecipeManipulation {
   get {
    // Bound to the "CryptEngine" column.
    return (bool)_dataRow["CryptEngine"];
   }
   set {
    _dataRow["CryptEngine"] = value;
    this.OnChanged();
   }
  }

  //
  // Summary:
  //     Configures the direct writing.
  [Category("Options")]
  public bool WriteChangedValuesDirect {
   get {
    // Rows without this column read as false instead of throwing.
    return DataRowObjectHelper<bool>.TryToGet(_dataRow, "WriteChangedValuesDirect");
   }
   set {
    _dataRow["WriteChangedValuesDirect"] = value;
    this.OnChanged();
   }
  }

  //
  // Summary:
  //     Configures the direct saving.
  [Category("Options")]
  public bool SaveChangedValuesDirect {
   get {
    return DataRowObjectHelper<bool>.TryToGet(_dataRow, "SaveChangedValuesDirect");
   }
   set {
    _dataRow["SaveChangedValuesDirect"] = value;
    this.OnChanged();
   }
  }

  //
  // Summary:
  //     Configures direct saving of kernel variables.
  [Category("Options")]
  public bool SaveChangedVariablesKernelValuesDirect {
   get {
    return DataRowObjectHelper<bool>.TryToGet(_dataRow, "SaveChangedVariablesKernelValuesDirect");
   }
   set {
    _dataRow["SaveChangedVariablesKernelValuesDirect"] = value;
    this.OnChanged();
   }
  }

  //
  // Summary:
  //     Configures if the last recipe should be load on startup.
  [Category("Options")]
  public bool LoadLastRecipeFileOnStartup {
   get {
    return DataRowObjectHelper<bool>.TryToGet(_dataRow, "LoadLastRecipeFileOnStartup");
   }
   set {
    _dataRow["LoadLastRecipeFileOnStartup"] = value;
    this.OnChanged();
   }
  }

  public bool SaveSubRecipes {
   get {
    return (bool)_dataRow["SaveSubRecipes"];
   }
   set {
    _dataRow["SaveSubRecipes"] = value;
    this.OnChanged();
   }
  }

        // The members below are taken from 105's copy of this class; its pages use them.
        public uint MaxFiles
        {
            // Read through the helper as uint. The setter stores a boxed uint into the column.
            get { return DataRowObjectHelper<uint>.TryToGet(_dataRow, "MaxFiles"); }
            set { _dataRow["MaxFiles"] = value; OnChanged(); }
        }
 }
}
