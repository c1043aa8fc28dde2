/*
 * Client-side wrapper around a project deployment proxy that moves files to and from remote paths
 * and deletes and unpacks content remotely. Each method converts RemotePath values to the proxy's
 * path type before calling it and converts results back. The transfer methods close the remote
 * stream once reading ends, even on failure.
 */
using System.Linq;
using RaldeRen.Communication.NetCommand;
using RaldeRen.ProjectDeployment;
using RaldeRen.NetCommands;

namespace RaldeRen.ServerManager.Controlling
{
   public sealed class ProjectDeploymentControl
   {
      private readonly IProjectDeployment projectDeploymentProxy;

      internal ProjectDeploymentControl(IProjectDeployment projectDeploymentProxy)
      {
         this.projectDeploymentProxy = projectDeploymentProxy;
      }

      public Task<string> GetAbsoluteRemotePathAsync(RemotePath remotePath) => this.projectDeploymentProxy.GetAbsolutePathAsync(remotePath.ToRemPath());

      public async Task<bool> SendFileAsync(string localFilePath, RemotePath remoteFilePath)
      {
         // A missing local file yields false before anything is sent; other failures surface as
         // exceptions.
         if(!File.Exists(localFilePath))
         {
            return false;
         }

         var remoteFileInformation = new RemFileInformation {Path = remoteFilePath.ToRemPath()};

         // FileShare.ReadWrite lets the file be read while another process still holds it open for
         // writing.
         using var fileStream = System.IO.File.Open(localFilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
         using var sourceFileStream = new ReadOnlyStreamWrapper(fileStream);
         return await this.projectDeploymentProxy.WriteFileAsync(remoteFileInformation, sourceFileStream, true).ConfigureAwait(false);
      }

      public async Task<bool> ReceiveFileAsync(RemotePath remoteFilePath, string localFilePath)
      {
         var remoteStream = await this.projectDeploymentProxy.ReadFileAsync(remoteFilePath.ToRemPath()).ConfigureAwait(false);
         if(remoteStream == null)
         {
            return false;
         }

         try
         {
            using var streamWrapper = new RemoteStream(remoteStream);
            // File.Create overwrites an existing local file.
            using var localFileStream = File.Create(localFilePath); 
            // 81920 bytes matches the default copy buffer size of Stream.CopyToAsync.
            await streamWrapper.CopyToAsync(localFileStream, 81920).ConfigureAwait(false);
         }
         finally
         {
            // Runs after the using declarations in the try block have disposed the wrapper and the
            // local file, and also when the copy throws; the exception still propagates rather
            // than turning into false.
            await remoteStream.CloseAsync().ConfigureAwait(false);
         }

         return true;
      }
      
      public async Task<byte[]?> ReceiveFileAsync(RemotePath remoteFilePath)
      {
         var remoteStream = await this.projectDeploymentProxy.ReadFileAsync(remoteFilePath.ToRemPath()).ConfigureAwait(false);
         if(remoteStream == null)
         {
            // A missing remote stream gives null, not an empty array.
            return default;
         }

         try
         {
            return await remoteStream.ReadToEndAsync(81920);
         }
         finally
         {
            await remoteStream.CloseAsync().ConfigureAwait(false);
         }
      }      

      public async Task<RemoteDeleteSuccess[]> DeleteAsync(RemotePath[] paths)
      {
         var remPaths = paths.Select(rp => rp.ToRemPath()).ToArray();
         var results = await this.projectDeploymentProxy.DeleteAsync(remPaths).ConfigureAwait(false);

         return results.Select(rds => rds.ToRemoteDeleteSuccess())
           .ToArray();
      }

      public async Task<bool> UnpackDirectoryAsync(
          RemotePath remoteSourceFilePath,
          RemotePath remoteTargetDirectoryPath,
          bool removeSource,
          bool overwriteExisting)
      {
         var result = await this.projectDeploymentProxy.UnpackDirectoryAsync(
            remoteSourceFilePath.ToRemPath(),
            remoteTargetDirectoryPath.ToRemPath(),
            removeSource,
            overwriteExisting)
          .ConfigureAwait(false);

         // True only when a result came back and its Exists flag is set.
         return result?.Exists == true;
      }
   }
}
