using System;
using RaldeRen.ServerManager.Controlling;
using MelveLor.DeviceManager;

namespace MelveLor.DeviceCommunicator.ServerManager
{
    /// <summary>
    /// The device manager's file calls on a Server Manager connection. The Server Manager deploys
    /// files (send, receive); it offers no file browsing, process or registry service, so those
    /// calls report failure (false, null, the default value) the way a disconnected device does.
    /// </summary>
    public partial class ServerManagerConnection
    {
        bool IDeviceConnection.SendFile(string sourceFileName, string targetFileName)
        {
            return this.SendFileAsync(sourceFileName, new RemotePath { Path = targetFileName }).GetAwaiter().GetResult();
        }

        bool IDeviceConnection.GetFile(string targetFileName, string sourceFileName)
        {
            return this.InvokeOnProjectDeploymentAsync(pdc => pdc.ReceiveFileAsync(new RemotePath { Path = sourceFileName }, targetFileName)).GetAwaiter().GetResult();
        }

        bool IDeviceConnection.GetFileInfo(string fileName, out FileInfo fileInfo)
        {
            fileInfo = null;
            return false;
        }

        bool IDeviceConnection.GetSubdirectoryNames(string directoryName, out string[] subdirectoryNames)
        {
            subdirectoryNames = null;
            return false;
        }

        bool IDeviceConnection.GetFileNames(string directoryName, out string[] fileNames)
        {
            fileNames = null;
            return false;
        }

        IntPtr IDeviceConnection.StartProcess(string name, string commandLine)
        {
            return IntPtr.Zero;
        }

        bool IDeviceConnection.KillProcess(IntPtr hProcess)
        {
            return false;
        }

        void IDeviceConnection.ShutdownProject()
        {
        }

        TargetSystemInfo IDeviceConnection.GetTargetSystemInfo()
        {
            return null;
        }

        RemoteAccessManagerInfo IDeviceConnection.GetRemoteAccessManagerInfo()
        {
            return null;
        }

        bool IDeviceConnection.RegistrySetValue(string keyName, string valueName, object regValue)
        {
            return false;
        }

        object IDeviceConnection.RegistryGetValue(string keyName, string valueName, object defaultvalue)
        {
            return defaultvalue;
        }
    }
}
