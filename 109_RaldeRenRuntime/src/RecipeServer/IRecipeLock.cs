/*
 * Declares recipe locking keyed by class name and client Guid. It offers a lock that waits up to a
 * timeout and a try without waiting, unlocking one class or all of a client's, a state query, and
 * a StateChanged event.
 */
using System;
using System.Threading.Tasks;
using RaldeRen.RemoteService;

namespace RaldeRen.Runtime.RecipeServer
{
    public interface IRecipeLock
    {
        Task<RemRecipeLock> LockRecipeAsync(string className, Guid clientId, TimeSpan timeOut);
        Task<bool> TryLockRecipeAsync(string className, Guid clientId);
        Task<bool> UnlockAllRecipesAsync(Guid clientId);
        Task<bool> UnlockRecipeAsync(string className, Guid clientId, bool forceUnlock);
        Task<RemRecipeLockInfo> GetStateAsync(string className, Guid clientId);
        event EventHandler<RemRecipeLockChangedEventArgs> StateChanged;
    }
}
