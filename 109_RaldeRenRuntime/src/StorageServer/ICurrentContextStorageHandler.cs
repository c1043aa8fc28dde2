/*
 * A storage handler with a current context. It reads the current context name, starts a new one
 * along with a historical name, creates, fetches or removes per-machine historical handlers, and
 * exposes its StorageBuffer.
 */
using System.Threading.Tasks;
using RaldeRen.RemoteService;

namespace RaldeRen.Runtime.StorageServer
{
    public interface ICurrentContextStorageHandler:IStorageHandler, IHistoricalStorageHandler
    {
        // Both base interfaces name the handler; one name serves both.
        new string Name { get; }
        Task<string> GetCurrentContextNameAsync();
        Task<RemStartNewStorageSuccess> StartNewContextNameAsync(ExecutingUserInfo userInfo, string name, string historicalName);
        Task<IHistoricalStorageHandler> CreateClientSpecificStorageHandler(string machineName);
        Task RemoveClientSpecificStorageHandler(string machineName);
        /// <summary>
        /// T must be a class implementing IHistoricalStorageHandler, so a caller can ask for a more
        /// specific handler type.
        /// </summary>
        Task<T> GetClientSpecificStorageHandler<T>(string machineName) where T : class, IHistoricalStorageHandler;
        IStorageBuffer StorageBuffer { get; }
    }
}
