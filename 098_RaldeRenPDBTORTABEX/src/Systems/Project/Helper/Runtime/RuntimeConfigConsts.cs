/*
 * Collects the string keys of the project file's runtime configuration as constants in the nested
 * Columns class, so callers can name each setting by a compile-time identifier instead of
 * repeating the literal.
 */
namespace RaldeRen.PDB.TORTABEX.Systems.Project.Helper.Runtime
{
	/// <summary>
	/// <para>Static Datenfelder der Runtime Konfiguration der Projektdatei.</para>
	/// </summary>
	internal class RuntimeConfigConsts
	{
		/// <summary>
		/// <para>Konstruktor</para>
		/// </summary>
		public RuntimeConfigConsts()
		{
		}

		/// <summary>
		/// <para>Datensätze</para>
		/// </summary>
		internal class Columns
		{
			#region definitions

			/// <summary>
			/// Each value is the exact key text; most are PascalCase and equal their identifier,
			/// but a few (idle, cycle, vwemanager) are lowercase, so change a value only together
			/// with the data that uses that spelling.
			/// </summary>
			internal const string OneThreadPerClient = "OneThreadPerClient";
			internal const string ReadAllItemsOnStartUp = "ReadAllItemsOnStartUp";
			internal const string Idle = "idle";
			internal const string WaitForDeviceEvent = "WaitForDeviceEvent";
			internal const string Encryption = "Encryption";
			internal const string Cycle = "cycle";
			/// <summary>
			/// The identifier here is VWEManager while the stored key is vwemanager, so searching
			/// for the key text will not find this constant by name.
			/// </summary>
			internal const string VWEManager = "vwemanager";            
            internal const string EncryptData = "EncryptData";
            internal const string ProjectName = "ProjectName";           
            /// <summary>
            /// The verbatim @ prefix from here on has no effect, because none of these strings
            /// contain escape sequences.
            /// </summary>
            internal const string DisableVariablesDialog = @"DisableVariablesDialog";            
            internal const string DisableStartStopExitMenu = @"DisableStartStopExitMenu";            
            internal const string DisableConfigurationDialog = @"DisableConfigurationDialog";            
            internal const string AllowAccessRaldeRenOPCUAServer = @"AllowAccessRaldeRenOPCUAServer";
            internal const string UTC = @"UTC";
            internal const string UseManualWatchdogTimes = @"UseManualWatchdogTimes";
            internal const string ServerWatchdogEnabled = @"ServerWatchdogEnabled";
            internal const string DataDirectory = @"DataDirectory";
            internal const string LocalOpcFunctioncallsWithTimeout = @"LocalOpcFunctioncallsWithTimeout";
            internal const string MaxWriteEntries = @"MaxWriteEntries";
            internal const string AsyncCommunicationStart= @"AsyncCommunicationStart";
            internal const string AutoReconnectTime = @"AutoReconnectTime";
            internal const string OpcConnectTimeout = @"OpcConnectTimeout";
            internal const string OpcRunningTimeout = @"OpcRunningTimeout";
            internal const string RpcTimeout = @"RpcTimeout";
            internal const string WatchdogTimeout = @"WatchdogTimeout";
            #endregion
        }
    }
}
