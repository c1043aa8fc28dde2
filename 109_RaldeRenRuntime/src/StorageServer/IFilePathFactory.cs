/*
 * Builds storage paths: an absolute directory per handler, a file name formatted asynchronously
 * from parameters, and a path check with an optional minimum free space.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using RaldeRen.RemoteService;

namespace RaldeRen.Runtime.StorageServer
{
    public interface IFilePathFactory
    {
        string GetAbsoluteDirectoryPath(string storageHandlerName, string directory);

        Task<string> FormatFileNameAsync(string fileName, IEnumerable<IParameter> parameters);

        RemChangeDirectorySuccess CheckPath(string path, long? minimumFreeSpace);
    }
}
