/*
 * Tracks which remote client holds a lock on each recipe: a concurrent dictionary keyed by recipe
 * name stores the owning client id and a nesting count. Every change to the dictionary happens
 * inside a single AsyncLock, so its add and update callbacks run one at a time. A client that
 * locks a recipe it already owns only raises the count. The entry is removed when a non-forced
 * unlock brings the count to zero, or when a forced unlock runs. Removal signals the entry's Lock
 * to wake waiters in LockRecipeAsync, and StateChanged reports only the first lock and the final
 * removal.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using RaldeRen.Async;
using RaldeRen.Diagnostics;
using RaldeRen.ProjectFileModel;
using RaldeRen.RemoteService;
using RuntimeServer = RaldeRen.Runtime.Internals.RuntimeServerAsync<RaldeRen.ProjectFileModel.RecipeSystem, RaldeRen.Runtime.RecipeServer.RecipeSystemTraceGroups>;

namespace RaldeRen.Runtime.RecipeServer
{
    using LockedRecipes = ConcurrentDictionary<string, LockedRecipe>;

    internal class RecipeLock : IRecipeLock
    {
        /// <summary>
        /// Known recipes; names are looked up here first, so a name missing from it can't be locked
        /// through LockRecipeAsync or the string-based TryLockRecipeAsync.
        /// </summary>
        private readonly RecipeCollection recipes;
        private readonly AsyncLock lockedRecipesLock = new AsyncLock();
        /// <summary>
        /// Holds only recipes that are currently locked, keyed by recipe name, which callers pass
        /// as className.
        /// </summary>
        private readonly LockedRecipes lockedRecipes = new LockedRecipes();
        public event EventHandler<RemRecipeLockChangedEventArgs> StateChanged;

        public RecipeLock(RecipeCollection recipes)
        {
            this.recipes = recipes;
        }

        /// <summary>
        /// Reads inside the AsyncLock so that owner and count come from one consistent entry. An
        /// unlocked or unknown name returns Unlocked, with Count left at its default.
        /// </summary>
        public async Task<RemRecipeLockInfo> GetStateAsync(string className, Guid clientId)
        {
            using (await this.lockedRecipesLock.LockAsync().ConfigureAwait(continueOnCapturedContext: false))
                if (this.lockedRecipes.TryGetValue(className, out LockedRecipe lockedRecipe))
                {
                    RemRecipeLockInfo infoResult;
                    infoResult = new RemRecipeLockInfo()
                    {
                        Count = lockedRecipe.Count,
                    };

                    if (lockedRecipe.ClientId == clientId)
                    {
                        infoResult.State = RemRecipeLockState.LockedByThisClient;
                    }
                    else
                    {
                        infoResult.State = RemRecipeLockState.LockedByOtherClient;
                    }

                    return infoResult;
                }
                else
                {
                    return new RemRecipeLockInfo
                    {
                        State = RemRecipeLockState.Unlocked,
                    };
                }
        }

        /// <summary>
        /// Tries once, then waits for the holder to release and retries after each release until it
        /// succeeds or the timeout expires. Example: with a 5-second timeout and another client
        /// holding the recipe, if no release comes the wait is cancelled and the loop ends. The
        /// result then reports Locked true with the other client's id as Owner, so callers must
        /// compare Owner with their own id.
        /// </summary>
        public async Task<RemRecipeLock> LockRecipeAsync(string className, Guid clientId, TimeSpan timeout)
        {
            if (recipes.TryGetValue(className, out Recipe recipe))
                if (await TryLockRecipeAsync(recipe, clientId).ConfigureAwait(false))
                {
                    return new RemRecipeLock()
                    {
                        Locked = true,
                        Owner = clientId.ToString()
                    };
                }
                else
                {
                    CancellationTokenSource cts = null;
                    try
                    {
                        cts = new CancellationTokenSource(timeout);

                        // This lookup is outside the AsyncLock, which a ConcurrentDictionary
                        // allows. If the entry is already gone, the loop goes straight to another
                        // lock attempt.
                        while (true)
                        {
                            if (this.lockedRecipes.TryGetValue(className, out LockedRecipe lockedRecipe))
                                try
                                {
                                    // One token serves every round, so the timeout bounds the
                                    // whole wait, not each round.
                                    await lockedRecipe.Lock.WaitAsync(cts.Token).ConfigureAwait(continueOnCapturedContext: false);
                                }
                                catch (OperationCanceledException)
                                {
                                    // Timeout
                                    break;
                                }

                            // Another client may take the lock first after a release; the loop
                            // then waits on that client's new entry.
                            if (await TryLockRecipeAsync(recipe, clientId).ConfigureAwait(continueOnCapturedContext: false))
                                break;
                            else
                                continue;
                        }
                    }
                    finally
                    {
                        if (cts != null)
                            cts.Dispose();
                    }

                    cts = null;

                    // The result describes whoever holds the entry after the loop, which is this
                    // client on success.
                    using (await this.lockedRecipesLock.LockAsync().ConfigureAwait(continueOnCapturedContext: false))
                        if (this.lockedRecipes.TryGetValue(className, out LockedRecipe lockedRecipe))
                        {
                            return new RemRecipeLock()
                            {
                                Locked = true,
                                Owner = lockedRecipe.ClientId.ToString()
                            };
                        }
                        else
                        {
                            return new RemRecipeLock()
                            {
                                Locked = false
                            };
                        }
                }
            else
            {
                RuntimeServer.TraceSource.TraceError(RecipeSystemTraceGroups.LockStates, "Cannot lock recipe '" + className + "'. Class does not exist!");

                // Unknown recipe names are the only path that sets Owner to an empty string.
                return new RemRecipeLock()
                {
                    Locked = false,
                    Owner = string.Empty
                };
            }


        }

        /// <summary>
        /// Runs asyncAction only if the lock is obtained, and in the finally block releases one
        /// nesting level even if the action throws, so a hold the caller already had stays in
        /// place. If another client owns the recipe, the action never runs and the tuple carries
        /// default(T).
        /// </summary>
        public async Task<(bool success, T value)> TryInvokeLockedAsync<T>(Recipe recipe, Guid clientId, Func<Task<T>> asyncAction)
        {
            if (await TryLockRecipeAsync(recipe, clientId).ConfigureAwait(continueOnCapturedContext: false))
            {
                try
                {
                    T result = await asyncAction().ConfigureAwait(continueOnCapturedContext: false);
                    return (success: true, result);
                }
                finally
                {
                    await UnlockRecipeAsync(recipe.Name, clientId, false).ConfigureAwait(continueOnCapturedContext: false);
                }
            }

            return (success: false, default(T));
        }

        /// <summary>
        /// Returns true when the recipe is newly locked for this client or already owned by it, and
        /// false when another client owns it.
        /// </summary>
        public async Task<bool> TryLockRecipeAsync(Recipe recipe, Guid clientId)
        {
            bool resultLocked = false;
            bool sendChanges = false;

            using (await this.lockedRecipesLock.LockAsync().ConfigureAwait(continueOnCapturedContext: false))
            {
                // Because the AsyncLock lets only one AddOrUpdate run at a time, each callback
                // runs at most once per call and the captured flags describe a single outcome.
                this.lockedRecipes.AddOrUpdate(recipe.Name,
                    (clsName) =>
                    {
                        sendChanges = true;
                        resultLocked = true;
                        RuntimeServer.TraceSource.TraceVerbose(RecipeSystemTraceGroups.LockStates, "TryLockRecipeAsync - new lock " + clsName + " by client:" + clientId);
                        return new LockedRecipe(clientId);
                    },
                    (clsName, lockedRecipe) =>
                    {
                        if (lockedRecipe.ClientId != clientId)
                        {
                            RuntimeServer.TraceSource.TraceVerbose(RecipeSystemTraceGroups.LockStates, "TryLockRecipeAsync - " + clsName + " locked by " + lockedRecipe.ClientId + ", request client:" + clientId);
                            return lockedRecipe;
                        }
                        else
                        {
                            RuntimeServer.TraceSource.TraceVerbose(RecipeSystemTraceGroups.LockStates, "TryLockRecipeAsync - " + clsName + " add lock to client:" + clientId);
                            // Re-entrant lock: the count grows and no StateChanged event is
                            // raised.
                            lockedRecipe.IncrementCount();
                            resultLocked = true;
                            return lockedRecipe;
                        }
                    }
                    );
            }

            // Raised after the AsyncLock is released, so handlers run without holding it.
            if (sendChanges)
            {
                OnRecipeLockStateChanged(recipe.Name, true, clientId);
            }

            return resultLocked;
        }

        /// <summary>
        /// Force-unlocks every recipe this client owns and always returns true.
        /// </summary>
        public async Task<bool> UnlockAllRecipesAsync(Guid clientId)
        {
            // ToArray takes a snapshot before the loop, since each unlock removes entries from the
            // dictionary being filtered.
            var toUnlock = this.lockedRecipes.Where(item => item.Value.ClientId == clientId).ToArray();
            foreach (var item in toUnlock)
            {
                await UnlockRecipeAsync(item.Key, item.Value.ClientId, forceUnlock: true).ConfigureAwait(continueOnCapturedContext: false);
            }

            return true;
        }

        /// <summary>
        /// Returns false when the recipe isn't locked or another client owns it. Otherwise it
        /// returns true, even if the count stays above zero. Example: a client that locked twice
        /// and unlocks once without forcing gets true but still owns the recipe.
        /// </summary>
        public async Task<bool> UnlockRecipeAsync(string className, Guid clientId, bool forceUnlock)
        {
            using (await this.lockedRecipesLock.LockAsync().ConfigureAwait(continueOnCapturedContext: false))
                if (this.lockedRecipes.TryGetValue(className, out LockedRecipe lockedRecipe))
                    if (lockedRecipe != null && lockedRecipe.ClientId == clientId)
                    {
                        var count = lockedRecipe.DecrementCount();
                        // A forced unlock removes the entry whatever count remains.
                        if (forceUnlock || (count == 0))
                        {
                            this.lockedRecipes.TryRemove(className, out LockedRecipe removeRecipe);

                            // Queued to the thread pool, so handlers run outside the AsyncLock and
                            // may see this change after later lock changes.
                            ThreadPool.QueueUserWorkItem(obj =>
                            {
                                this.OnRecipeLockStateChanged(className, false, clientId);
                            });

                            // Wakes waiters in LockRecipeAsync, which then retry the lock.
                            lockedRecipe.Lock.Set();

                            RuntimeServer.TraceSource.TraceVerbose(RecipeSystemTraceGroups.LockStates, "UnlockRecipeAsync - " + className + " lock removed by client:" + clientId);
                        }
                    }
                    else
                    {
                        RuntimeServer.TraceSource.TraceVerbose(RecipeSystemTraceGroups.LockStates, "UnlockRecipeAsync - " + className + " cannot remove lock by client:" + clientId);

                        return false;
                    }
                else { return false; }

            return true;
        }

        /// <summary>
        /// Name-based interface entry; an unknown name returns false without the error trace that
        /// LockRecipeAsync writes.
        /// </summary>
        Task<bool> IRecipeLock.TryLockRecipeAsync(string className, Guid clientId)
        {
            if (this.recipes.TryGetValue(className, out Recipe recipe))
            {
                return TryLockRecipeAsync(recipe, clientId);
            }
            else
            {
                return Task.FromResult(false);
            }
        }

        /// <summary>
        /// Owner carries the client id as a string, the same form RemRecipeLock.Owner uses.
        /// </summary>
        private void OnRecipeLockStateChanged(string className, bool locked, Guid clientId)
        {
            this.StateChanged?.Invoke(this, new RemRecipeLockChangedEventArgs()
            {
                ClassName = className,
                Owner = clientId.ToString(),
                Locked = locked
            });
        }

    }
}
