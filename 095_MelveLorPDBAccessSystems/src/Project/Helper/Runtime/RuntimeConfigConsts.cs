/*
 * Groups the text keys of runtime configuration settings as string constants in a nested Columns
 * class, so code can write RuntimeConfigConsts.Columns.Name instead of repeating literals. The
 * section comments sort the keys into groups such as general, machine priorities, security, OPC UA
 * server, string arrays and extensions.
 */
namespace MelveLor.PDB.Access.Systems.Project.Helper.Runtime
{
    class RuntimeConfigConsts
    {
        internal class Columns
        {
            // general
            internal const string OneThreadPerClient = "OneThreadPerClient";
            internal const string ReadAllItemsOnStartUp = "ReadAllItemsOnStartUp";
            internal const string StorageWithNames = "StorageWithNames";
            // machine priorities
            internal const string Idle = "idle";
            internal const string WaitForDeviceEvent = "WaitForDeviceEvent";
            // security
            internal const string Encryption = "Encryption";
            internal const string Cycle = "cycle";
            internal const string VWEManager = "vwemanager";
            internal const string EncryptData = "EncryptData";
            // other
            internal const string ProjectName = "ProjectName";
            internal const string DisableVariablesDialog = "DisableVariablesDialog";
            internal const string DisableStartStopExitMenu = "DisableStartStopExitMenu";
            internal const string DisableConfigurationDialog = "DisableConfigurationDialog";
            // RaldeRenOPCUAServer
            internal const string AllowAccessRaldeRenOPCUAServer = "AllowAccessRaldeRenOPCUAServer";
            internal const string CertificateValidTime = "CertificateValidTime";
            // string array
            internal const string EnableStringArrays = "EnableStringArrays";
            // Extensions
            internal const string ProjectServerExtensionsEnabled = "ProjectServerExtensionsEnabled";
        }
    }
}
