/*
 * Remote contract for working on a target machine: file transfer and listing, starting and killing
 * processes, system information and registry values. Members that change the target or move file
 * contents are marked Execute, lookups are marked View, and the registry write is marked Config
 * combined with Execute.
 */
using RaldeRen.Communication.Authorization;

namespace RaldeRen.RuntimeManagement;

public interface IRemoteDeviceAccess
{
    [Authorize(Role = AuthorizationRoles.Execute)]
    bool SendFile(RemTargetFileInfo fileInfo, byte[] fileData);

    [Authorize(Role = AuthorizationRoles.Execute)]
    byte[] GetFile(string targetFileName);

    [Authorize(Role = AuthorizationRoles.View)]
    RemTargetFileInfo GetFileInfo(string fileName);

    [Authorize(Role = AuthorizationRoles.View)]
    string[] GetSubdirectoryNames(string directoryName);

    [Authorize(Role = AuthorizationRoles.View)]
    string[] GetFileNames(string directoryName);

    /// <summary>
    /// StartProcess and KillProcess report their outcome only as a bool, with no error detail.
    /// </summary>
    [Authorize(Role = AuthorizationRoles.Execute)]
    bool StartProcess(string name, string commandLine);

    [Authorize(Role = AuthorizationRoles.Execute)]
    bool KillProcess(string processName);

    [Authorize(Role = AuthorizationRoles.View)]
    RemTargetSystemInfo GetTargetSystemInfo();

    [Authorize(Role = AuthorizationRoles.View)]
    RemoteDeviceAccessInfo GetRemoteDeviceAccessInfo();

    /// <summary>
    /// The two roles are combined into one Role value with a bitwise OR.
    /// </summary>
    [Authorize(Role = AuthorizationRoles.Config | AuthorizationRoles.Execute)]
    bool RegistrySetValue(string keyName, string valueName, object regValue);

    [Authorize(Role = AuthorizationRoles.View)]
    object RegistryGetValue(string keyName, string valueName, object defaultvalue);
}
