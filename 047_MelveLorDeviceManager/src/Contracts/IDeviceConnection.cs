/*
 * Declares what an open device connection offers: file copy and listing, process start and kill,
 * project shutdown, system and agent details, and registry access. Most members report success as
 * a bool and return data through out parameters.
 */
namespace MelveLor.DeviceManager
{
    using System;

    /// <summary>
    /// An open connection to a target device: files, processes, registry and device information.
    /// </summary>
    public interface IDeviceConnection
    {
        bool SendFile(string sourceFileName, string targetFileName);

        /// <summary>
        /// Takes targetFileName first, the reverse of SendFile's parameter order.
        /// </summary>
        bool GetFile(string targetFileName, string sourceFileName);

        bool GetFileInfo(string fileName, out FileInfo fileInfo);

        bool GetSubdirectoryNames(string directoryName, out string[] subdirectoryNames);

        bool GetFileNames(string directoryName, out string[] fileNames);

        IntPtr StartProcess(string name, string commandLine);

        bool KillProcess(IntPtr hProcess);

        void ShutdownProject();

        TargetSystemInfo GetTargetSystemInfo();

        RemoteAccessManagerInfo GetRemoteAccessManagerInfo();

        bool RegistrySetValue(string keyName, string valueName, object regValue);

        object RegistryGetValue(string keyName, string valueName, object defaultvalue);
    }
}
