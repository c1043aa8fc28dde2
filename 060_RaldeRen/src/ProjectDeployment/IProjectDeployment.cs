/*
 * Remote deployment contract whose methods carry Authorize attributes. Reading device settings,
 * device information and file or directory metadata needs View. Writing, reading file contents,
 * deleting, moving, packing and unpacking need Execute. File contents travel as
 * IReadOnlyStream<byte>, and IProjectDeployment2 adds a delete overload with a recursive flag.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using RaldeRen.Communication.Authorization;
using RaldeRen.Communication.NetCommand;

namespace RaldeRen.ProjectDeployment;

/// <remarks><see cref="Execute"/> Role should be used for all methods working on <see cref="RemPath"/> ! </remarks>
[Authorize(Role = AuthorizationRoles.View)]
public interface IProjectDeployment
{
    [Authorize(Role = AuthorizationRoles.View)]
    Task<RemDeviceSettings> GetDeviceSettingsAsync();

    [Authorize(Role = AuthorizationRoles.View)]
    Task<object> GetDeviceInformationAsync(RemDeviceInformationKey key, string? additionalInfos = null);

    [Authorize(Role = AuthorizationRoles.View)]
    Task<string> GetAbsolutePathAsync(RemPath path);

    /// <summary>
    /// Content is passed as an IReadOnlyStream&lt;byte&gt;, whose ReadAsync and SeekAsync are
    /// asynchronous, not as a single byte array.
    /// </summary>
    [Authorize(Role = AuthorizationRoles.Execute)]
    Task<bool> WriteFileAsync(RemFileInformation fileInformation, IReadOnlyStream<byte> writeStream, bool overwrite);

    [Authorize(Role = AuthorizationRoles.Execute)]
    Task<IReadOnlyStream<byte>> ReadFileAsync(RemPath filePath);

    [Authorize(Role = AuthorizationRoles.View)]
    Task<RemFileInformation> GetFileInformationAsync(RemPath filePath);

    [Authorize(Role = AuthorizationRoles.View)]
    Task<RemDirectoryInformation> GetDirectoryInfoAsync(RemPath directoryPath, RemDirectoryFilter filter);

    [Authorize(Role = AuthorizationRoles.Execute)]
    Task<RemDeleteSuccess[]> DeleteAsync(RemPath[] paths);

    /// <summary>
    /// type says whether the paths name files or directories; RemMoveSuccess reports the outcome,
    /// including a mismatch such as file paths given where directories were expected.
    /// </summary>
    [Authorize(Role = AuthorizationRoles.Execute)]
    Task<RemMoveSuccess> MoveAsync(RemPathTargetType type, RemPath sourcePath, RemPath targetPath, bool overwriteExisting);

    [Authorize(Role = AuthorizationRoles.Execute)]
    Task<RemFileInformation> PackDirectoryAsync(
        RemPath sourceDirectoryPath, RemPath targetPath, bool overwriteTarget, IEnumerable<string>? relativeFilePathsFilter = null);

    [Authorize(Role = AuthorizationRoles.Execute)]
    Task<RemDirectoryInformation> UnpackDirectoryAsync(RemPath path, RemPath targetPath, bool removeSource, bool overwriteExisting);
}

[Authorize(Role = AuthorizationRoles.View)]
public interface IProjectDeployment2 : IProjectDeployment
{
    /// <summary>
    /// Overload that adds a recursive flag and keeps the Execute role of the base DeleteAsync.
    /// </summary>
    [Authorize(Role = AuthorizationRoles.Execute)]
    Task<RemDeleteSuccess[]> DeleteAsync(RemPath[] paths, bool recursive);
}
