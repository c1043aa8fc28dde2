/*
 * Extends the ServerAdapter partial class with a recursive recipe-member loader, disposal of that
 * loader's connection, a pair-of-arrays result type, a lazy expansion of a log filter into file,
 * user and machine combinations, and creation of custom alarms. The recipe loader walks the
 * SubRecipes of a recipe through the handler's recipe map, loading each child's members and then
 * descending into it. It tracks the current chain in a set so that cycles stop. Alarm creation
 * checks the class and group against Caches, builds parameters, and then adds or replaces the
 * entry in Caches.CustomAlarms through two factory delegates. It then applies the requested state
 * and clears any alarm it replaced.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Threading.Tasks;
using System.Diagnostics;
using RaldeRen.Communication.NetCommand;
using RaldeRen.Diagnostics;
using RaldeRen.ProjectFileModel;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.Filter;
using RaldeRen.Runtime.Shared;
using RaldeRen.RuntimeManagement;
using RaldeRen.Server;

using RaldeRen.ProjectServerExtension.Alarm;
using RaldeRen.ProjectServerExtension.Runtime;

namespace RaldeRen.Runtime
{
    public partial class ServerAdapter : IExtendedAlarmHandling, IExtensionsTest, IServerAdapterDebugTrace, IMdbServerAdapter,
        IServerAdapter, IProjectAdapter, IStorageHandlerManagerAdapter, IVariablesAdapter, ILanguageAdapter, IAlarmAdapter,
        ITrendAdapter, IRecipeAdapter, IUserManagementAdapter, ILoggingAdapter, IAdapterProjectDataBase,
        IRuntimeControlExecution, IOwnerChannelCallback, IDisposable
    {
        #region LoadRecipeMembersHandler

        internal partial class LoadRecipeMembersHandler : DisposableBase
        {
            /// <summary>
            /// Recursively loads members of every nested recipe reachable from this recipe.
            /// Sub-recipe names not found in the recipe map are skipped. A recipe that refers back
            /// to itself, directly or indirectly, is not entered again along the same chain.
            /// </summary>
            public void LoadSubRecipeMembers(RecipeExt recipe)
            {
                // A new set is made for each top-level call, so no tracking carries over between
                // separate calls.
                this.LoadSubRecipeMembers(recipe, new HashSet<RecipeExt>());
            }

            /// <summary>
            /// The path holds only the recipes on the current descent chain, not every recipe seen.
            /// A recipe reached through two branches (A→B→D and A→C→D) therefore has its members
            /// loaded once per branch.
            /// </summary>
            private void LoadSubRecipeMembers(RecipeExt recipe, HashSet<RecipeExt> path)
            {
                // Add returns false when the recipe is already on the chain. This ends a cycle
                // such as A→B→A at the second A, without loading it again.
                if (!path.Add(recipe))
                {
                    return;
                }

                foreach (var subRecipeClass in recipe.SubRecipes)
                {
                    // Sub-recipe names with no entry in the map are skipped silently.
                    if (this.recipes.ContainsKey(subRecipeClass.RecipeName))
                    {
                        var subRecipe = this.recipes[subRecipeClass.RecipeName];
                        // A child's own members are loaded before its nested recipes, so loading
                        // runs parent-first down each branch.
                        this.LoadRecipeMembers(subRecipe);
                        this.LoadSubRecipeMembers(subRecipe, path);
                    }
                }

                // The recipe is removed on the way back up so that sibling branches may enter it
                // again. Without this, the set would act as a global visited set.
                path.Remove(recipe);
            }

            protected override void OnDisposeManaged()
            {
                // The null-conditional calls cover a handler whose connection was never assigned.
                // The connection is closed before it is disposed, and the reference is dropped
                // after both.
                this.connection?.Close();
                this.connection?.Dispose();
                this.connection = null;

                base.OnDisposeManaged();
            }
        }
        #endregion

        #region HandleArrayToSingleActionsResult

        internal class HandleArrayToSingleActionsResult<TChange, TRes>
        {
            /// <summary>
            /// Changes and Successes are two independent arrays. No length relation between them is
            /// enforced here.
            /// </summary>
            public TChange[] Changes { get; set; }

            public TRes[] Successes { get; set; }
        }

        #endregion

        #region FileName

        /// <summary>
        /// The setters are private, so instances are built only by the factory below with object
        /// initializers.
        /// </summary>
        internal class FileNameAndUserName
        {
            public string FileName { get; private set; }
            public string UserName { get; private set; }
            public string MachineName { get; private set; }

            /// <summary>
            /// Runs as a lazy iterator, so nothing is computed until the result is enumerated. When
            /// Users and ClientMachines have equal length, entries are paired by index: Users
            /// [u1,u2] with machines [m1,m2] gives (u1,m1),(u2,m2). Otherwise each user and each
            /// machine gets its own entry: Users [u1,u2] with machines [m1] gives
            /// (u1,-),(u2,-),(-,m1). With file names present, the same set is produced once per
            /// file.
            /// </summary>
            public static IEnumerable<FileNameAndUserName> ExpandFileNameAndUserName(LogFilterCreator.LogFilterServer filter)
            {
                if (filter.FileNames.IsNullOrEmpty())
                {
                    // When neither users nor machines are given, exactly one entry with all three
                    // fields null is yielded.
                    if (filter.Users.IsNullOrEmpty() && filter.ClientMachines.IsNullOrEmpty())
                    {
                        yield return new FileNameAndUserName
                        {
                            FileName = null,
                            UserName = null,
                            MachineName = null,
                        };
                    }
                    else if (filter.Users != null && filter.ClientMachines != null &&
                             filter.ClientMachines.Length == filter.Users.Length)
                    {
                        // This branch is reached only when both arrays are non-null, equal in
                        // length and not both empty, so index i is valid in each.
                        for (int i = 0; i < filter.Users.Length; i++)
                        {
                            yield return new FileNameAndUserName
                            {
                                FileName = null,
                                UserName = filter.Users[i],
                                MachineName = filter.ClientMachines[i],
                            };
                        }
                    }
                    else
                    {
                        // This branch covers differing lengths or one list being null or empty.
                        // Users are emitted first and then machines, never as a cross product, and
                        // an empty list contributes nothing.
                        if (filter.Users.IsNotNullOrEmpty())
                        {
                            foreach (var userName in filter.Users)
                            {
                                yield return new FileNameAndUserName
                                {
                                    FileName = null,
                                    UserName = userName,
                                    MachineName = null,
                                };
                            }
                        }

                        if (filter.ClientMachines.IsNotNullOrEmpty())
                        {
                            foreach (var machineName in filter.ClientMachines)
                            {
                                yield return new FileNameAndUserName
                                {
                                    FileName = null,
                                    UserName = null,
                                    MachineName = machineName,
                                };
                            }
                        }
                    }
                }
                else
                {
                    // Each file name repeats the three cases above with FileName set. Three files
                    // and two paired users therefore yield six entries.
                    foreach (var filterFileName in filter.FileNames)
                    {
                        if (filter.Users.IsNullOrEmpty() && filter.ClientMachines.IsNullOrEmpty())
                        {
                            yield return new FileNameAndUserName
                            {
                                FileName = filterFileName,
                                UserName = null,
                                MachineName = null,
                            };
                        }
                        else
                        {
                            if (filter.Users != null && filter.ClientMachines != null &&
                                filter.ClientMachines.Length == filter.Users.Length)
                            {
                                for (int i = 0; i < filter.Users.Length; i++)
                                {
                                    yield return new FileNameAndUserName
                                    {
                                        FileName = filterFileName,
                                        UserName = filter.Users[i],
                                        MachineName = filter.ClientMachines[i],
                                    };
                                }
                            }
                            else
                            {
                                if (filter.Users.IsNotNullOrEmpty())
                                {
                                    foreach (var userName in filter.Users)
                                    {
                                        yield return new FileNameAndUserName
                                        {
                                            FileName = filterFileName,
                                            UserName = userName,
                                            MachineName = null,
                                        };
                                    }
                                }

                                if (filter.ClientMachines.IsNotNullOrEmpty())
                                {
                                    foreach (var machineName in filter.ClientMachines)
                                    {
                                        yield return new FileNameAndUserName
                                        {
                                            FileName = filterFileName,
                                            UserName = null,
                                            MachineName = machineName,
                                        };
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        #endregion

        #region IExtendedAlarmHandling

        internal async Task<ActivatedAlarm> CreateAlarmAsync(RaldeRen.Server.Communicator communicator, ActiveAlarm activeAlarm)
        {
            // Failures before any alarm is created return error results from activeAlarm rather
            // than throwing. An unknown class yields ErrorInvalidClass.
            if (!Caches.AlarmClasses.TryGetValue(activeAlarm.Class, out var alarmClass))
            {
                ExtensionManager.TraceSource.TraceInformation(ExtensionManagerTraceGroups.ExtendedAlarmHandling,
                    $"{nameof(CreateAlarmAsync)}: " +
                    $"Alarm with {activeAlarm.Name} group '{activeAlarm.GroupFullName}' failed to create: " +
                    $"alarm class '{activeAlarm.Class}' is invalid.");
                return activeAlarm.ErrorInvalidClass();
            }
            // The group is looked up by its full name. An unknown group yields ErrorInvalidGroup.
            if (!Caches.AlarmGroupIds.TryGetValue(activeAlarm.GroupFullName, out var alarmGroup))
            {
                ExtensionManager.TraceSource.TraceInformation(ExtensionManagerTraceGroups.ExtendedAlarmHandling,
                    $"{nameof(CreateAlarmAsync)}: " +
                    $"Alarm with {activeAlarm.Name} group '{activeAlarm.GroupFullName}' failed to create: " +
                    $"alarm group is invalid.");
                return activeAlarm.ErrorInvalidGroup();
            }
            ParameterHelper parameterHelper;
            // Parameter construction can throw. The exception is traced as an error and turned
            // into ErrorCreateAlarm, so the caller never sees it.
            try
            {
                parameterHelper = new ParameterHelper(communicator, activeAlarm.LocalizableText, activeAlarm.ParameterValues);
            }
            catch (Exception e)
            {
                ExtensionManager.TraceSource.TraceError(ExtensionManagerTraceGroups.ExtendedAlarmHandling,
                    $"{nameof(CreateAlarmAsync)}: " +
                    $"Alarm with {activeAlarm.Name} group '{activeAlarm.GroupFullName}' failed to create: {e.Message}");
                return activeAlarm.ErrorCreateAlarm();
            }

            // The delegate below writes clearId through the closure, and the delegate runs during
            // the awaited cache call. Its value after the await says which earlier alarm, if any,
            // must be cleared.
            uint? clearId = null;

            // This delegate receives the previous cached definition when one exists and records
            // its ID for clearing. The create call passes 0 as its first argument, and a returned
            // id of 0 is treated as failure, giving null. If the new id equals the previous one,
            // clearId is reset. For example, previous 5 and new 7 leaves 5 to be cleared, while
            // previous 5 and new 5 clears nothing.
            var createAlarmI = new Func<RemAlarmDef, RemAlarmDef>(prevAlarmDef =>
            {
                clearId = prevAlarmDef?.ID;

                var id = communicator.CreateAlarm(0, activeAlarm.GroupFullName, activeAlarm.Class, activeAlarm.Priority,
                    activeAlarm.LocalizableText, activeAlarm.Timestamp,
                    parameterHelper.TextParameters, parameterHelper.AlarmParameters, parameterHelper.CustomParameters);
                if (id == 0)
                {
                    return null;
                }

                if (clearId.HasValue && id == clearId.Value)
                {
                    clearId = null;
                }

                return activeAlarm.ToRemAlarmDefinition(id, alarmClass.RemClass.AcknowledgeMode, parameterHelper);
            });

            // The add path passes null, so clearId stays null when no earlier definition exists.
            var createAlarmO = new Func<RemAlarmDef>(() => createAlarmI(null));

            // The cache is keyed by group full name and alarm name. The tuple reports whether a
            // definition was stored and which definition resulted.
            var (newCreated, created) = await Caches.CustomAlarms.TryAddOrUpdateAsync(
                activeAlarm.GroupFullName,
                activeAlarm.Name,
                createAlarmO,
                createAlarmI).ConfigureAwait(false);
            // A null created means the factory returned null. Otherwise the trace reports the
            // existing ID. Both outcomes return ErrorCreateAlarm.
            if (!newCreated)
            {
                ExtensionManager.TraceSource.TraceInformation(ExtensionManagerTraceGroups.ExtendedAlarmHandling,
                    $"{nameof(CreateAlarmAsync)}: " +
                    $"Alarm with {(created == null ? activeAlarm.Name : $"id {created.ID}({activeAlarm.Name})")} group '{activeAlarm.GroupFullName}' {(created == null ? "failed to create" : "already exists")}.");

                return activeAlarm.ErrorCreateAlarm();
            }

            ExtensionManager.TraceSource.TraceVerbose(ExtensionManagerTraceGroups.ExtendedAlarmHandling,
                $"Added to Alarm cache with id {created.ID}({activeAlarm.Name}) group '{activeAlarm.GroupFullName}'.");

            // An alarm requested as ActiveAck is acknowledged right after creation, using the
            // incoming timestamp.
            if (activeAlarm.State == AlarmState.ActiveAck)
            {
                communicator.AcknowledgeAlarm(created.ID, activeAlarm.Timestamp);
                ExtensionManager.TraceSource.TraceVerbose(ExtensionManagerTraceGroups.ExtendedAlarmHandling,
                    $"Acknowledged alarm with id {created.ID}({activeAlarm.Name}) group '{activeAlarm.GroupFullName}'.");
            }
            // An Inactive request creates the alarm and then clears it at once. Any other state
            // leaves the alarm as created.
            if (activeAlarm.State == AlarmState.Inactive)
            {
                communicator.ClearAlarm(created.ID, activeAlarm.Timestamp);
                ExtensionManager.TraceSource.TraceVerbose(ExtensionManagerTraceGroups.ExtendedAlarmHandling,
                    $"Cleared alarm with id {created.ID}({activeAlarm.Name}) group '{activeAlarm.GroupFullName}'.");
            }

            // The replaced alarm is cleared only after the new one is in the cache and its state
            // is applied.
            if (clearId != null)
            {
                communicator.ClearAlarm(clearId.Value, activeAlarm.Timestamp);
                ExtensionManager.TraceSource.TraceVerbose(ExtensionManagerTraceGroups.ExtendedAlarmHandling,
                    $"Cleared previous active alarm with id {clearId}({activeAlarm.Name}) group '{activeAlarm.GroupFullName}'.");
            }

            // The acknowledge mode comes from the cached alarm class and is cast to
            // AcknowledgeMode for the result.
            return new ActivatedAlarm(activeAlarm.FullName, created.ID, (AcknowledgeMode)alarmClass.RemClass.AcknowledgeMode,
                ActivatedAlarmResult.Succeeded);
        }
        #endregion
    }
}
