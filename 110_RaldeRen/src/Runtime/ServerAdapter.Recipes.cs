namespace RaldeRen.Runtime
{
  using System;
  using System.Collections.Concurrent;
  using System.Collections.Generic;
  using System.Data;
  using System.Data.OleDb;
  using System.IO;
  using System.Linq;
  using System.Runtime.Versioning;
  using System.Threading.Tasks;
  using Filter;
  using Mdb;
  using ProjectExtension = ProjectServerExtension.Runtime;
  using RemoteService;
  using Server;
  using ClauseBuilder;

  /// <summary>
  ///    Provides a .NET interface for SybeRen Legacy Server Code.
  /// </summary>
  public partial class ServerAdapter :
    ProjectExtension.IExtendedAlarmHandling,
    IExtensionsTest,
    IServerAdapterDebugTrace,
    IMdbServerAdapter,
    IServerAdapter,
    IProjectAdapter,
    IStorageHandlerManagerAdapter,
    IVariablesAdapter,
    ILanguageAdapter,
    IAlarmAdapter,
    ITrendAdapter,
    IRecipeAdapter,
    IUserManagementAdapter,
    ILoggingAdapter,
    IAdapterProjectDataBase,
    RuntimeManagement.IRuntimeControlExecution,
    Communication.NetCommand.IOwnerChannelCallback,
    IDisposable
  {
    /// <summary>
    ///    Method add a recipe note asynchronously.
    /// </summary>
    /// <param name="clientInfo">The information about the connection if a communicator instance is not equal to null; otherwise, the session ID.</param>
    /// <param name="strClass">Recipe class name.</param>
    /// <param name="dtTimestamp">Note time stamp.</param>
    /// <param name="strNote">Note text.</param>
    /// <returns>Identifier for a new note when successful, -1 otherwise.</returns>
    public Task<int> AddRecipeNoteAsync(
      RuntimeManagement.RemClientInformation clientInfo,
      string strClass,
      DateTimeOffset dtTimestamp,
      string strNote)
    {
      return
        TaskFromCommunicatorResult(
          clientInfo,
          com =>
            {
              RemRecipeNote newNote = new RemRecipeNote
                {
                  ID = com.AddRecipeNote(strClass, dtTimestamp.DateTime, strNote),
                  Timestamp = dtTimestamp,
                  MachineName = clientInfo.MachineName,
                  UserName = clientInfo.CurrentUser,
                  Text = strNote
                };
              // Others are notified even when the returned id is -1, because AddRecipeNote's
              // result is not checked before the broadcast.
              InvokeNotesChanged(com, clientInfo.ClientId, strClass, RemRecipeNotesChangeAction.Add, newNote);
              return newNote.ID;
            });
    }


    /// <summary>
    ///    Method clears the list of changed recipe members.
    /// </summary>
    /// <param name="clientInfo">The information about the connection if a communicator instance is not equal to null; otherwise, the session ID.</param>
    /// <param name="strClass">Name of the recipe class to clear recipe member changes from.</param>
    /// <returns>True, if the recipe member change list was cleared successfully; otherwise, false.</returns>
    public Task<bool> ClearRecipeChangesAsync(RuntimeManagement.RemClientInformation clientInfo, string strClass)
    {
      return
        TaskFromCommunicatorResult(
          clientInfo,
          com => com.ClearRecipeChanges(strClass));
    }

    /// <summary>
    ///    Method clears all notes of a recipe class.
    /// </summary>
    /// <param name="clientInfo">The information about the connection if a communicator instance is not equal to null; otherwise, the session ID.</param>
    /// <param name="strClass">Name of the recipe class.</param>
    /// <returns>
    ///    True, if the recipe class notes were cleared successfully; otherwise, false.
    /// </returns>
    public Task<bool> ClearRecipeNotesAsync(RuntimeManagement.RemClientInformation clientInfo, string strClass)
    {
      return
        TaskFromCommunicatorResult(
          clientInfo,
          com =>
            {
              var result = com.ClearRecipeNotes(strClass);

              // When the clear fails, nothing is broadcast.
              if (!result)
              {
                return false;
              }

              // A Cleared change carries no note, so receivers must accept a null Note.
              InvokeNotesChanged(com, clientInfo.ClientId, strClass, RemRecipeNotesChangeAction.RemoveAll, null);
              return true;
            });
    }

    private void InvokeNotesChanged
      (
        Communicator com,
        Guid client,
        string className,
        RemRecipeNotesChangeAction modifyAction,
        RemRecipeNote note)
    {
      // The notification carries the name of the recipe last loaded into the buffer, or an empty
      // string when none has been loaded.
      RemRecipeInfoDetails lastRecipeLoadedToBuffer = com.GetLastRecipeLoadedToBuffer(className);

      RemRecipeNotesChange remNoteChange = new RemRecipeNotesChange
        {
          Action = modifyAction,
          Class = className,
          Recipe = lastRecipeLoadedToBuffer?.Name ?? string.Empty,
          Note = note
        };

      // Every registered client except the one that made the change is notified; the originator
      // already has the result from its own call.
      foreach (Action<RemRecipeNotesChange[]> act in recipeNotesCallback.Where(ga => ga.Key != client).Select(ga => ga.Value))
      {
        try
        {
          // Each callback gets its own one-element array. Exceptions are swallowed so that one
          // failing or disconnected client cannot stop the rest from being notified or fail the
          // note operation itself.
          act?.Invoke(new[] { remNoteChange });
        }
        catch
        {
        }
      }
    }

    /// <summary>
    ///    Method register a recipe notes changed handler.
    /// </summary>
    /// <param name="clientInfo">The information about the connection if a communicator instance is not equal to null; otherwise, the session ID.</param>
    /// <param name="recipeNotesChangedAction">The delegate registering the notes changed callback of the service client.</param>
    /// <returns>Returns <code>true</code> if the callback registration succeeded, else <code>false</code>.</returns>
    public Task<bool> RegisterRecipeNotesChangedHandler(
      RuntimeManagement.RemClientInformation clientInfo,
      Action<RemRecipeNotesChange[]> recipeNotesChangedAction)
    {
      // TryAdd returns false when this client already has a handler; the existing callback is kept
      // and not replaced.
      return Task.FromResult(recipeNotesCallback.TryAdd(clientInfo.ClientId, recipeNotesChangedAction));
    }

    /// <summary>
    ///    Method unregister a recipe notes changed handler.
    /// </summary>
    /// <param name="clientInfo">The information about the connection if a communicator instance is not equal to null; otherwise, the session ID.</param>
    /// <returns>Returns <code>true</code> if the callback unregistration succeeded, else <code>false</code>.</returns>
    public Task<bool> UnregisterRecipeNotesChangedHandler(RuntimeManagement.RemClientInformation clientInfo)
    {
      // Removing a handler that was never registered just returns false.
      var remove = recipeNotesCallback.TryRemove(clientInfo.ClientId, out Action<RemRecipeNotesChange[]> _);

      return Task.FromResult(remove);
    }


    /// <summary>
    ///    Method to get a list of existing recipe classes asynchronously.
    /// </summary>
    /// <param name="clientInfo">The information about the connection if a communicator instance is not equal to null; otherwise, the session ID.</param>
    /// <returns>List of existing recipe class names.</returns>
    public Task<string[]> GetRecipeClassesAsync(RuntimeManagement.RemClientInformation clientInfo)
    {
      return
        TaskFromCommunicatorResult(
          clientInfo,
          com => com.EnumRecipeClasses(string.Empty));
    }

    /// <summary>
    ///    Method to get a list of recipe class definition objects asynchronously.
    /// </summary>
    /// <param name="clientInfo">The information about the connection if a communicator instance is not equal to null; otherwise, the session ID.</param>
    /// <param name="classNames">Array of recipe class names.</param>
    /// <returns>Recipe class definition objects for the requested class names.</returns>
    public async Task<RemRecipeClassDefinition[]> GetRecipeClassDefinitionsAsync(
      RuntimeManagement.RemClientInformation clientInfo,
      string[] classNames)
    {
      // Every lambda returns an already finished task, so the classes are processed one after
      // another on the calling thread, and WhenAll keeps the input order.
      return (await Task.WhenAll(
        classNames.Select(
          className =>
            {
              // Unknown or disabled classes, or a missing recipe table, yield a null entry at that
              // position, so the output array stays aligned with classNames.
              if (recipes == null || !recipes.TryGetValue(className, out RecipeExt r) || !r.Enabled)
              {
                return Task.FromResult<RemRecipeClassDefinition>(null);
              }

              // Members are loaded from the project file on every request before the definition is
              // built; the loader is disposed once this class is done.
              using (LoadRecipeMembersHandler recipeLoader = new LoadRecipeMembersHandler(
                recipes,
                new FileInfo(Path.Combine(serverProjectDirectory, ServerProjectName + ".vw7"))))
              {
                recipeLoader.LoadRecipeMembers(r);

                return Task.FromResult(
                  new RemRecipeClassDefinition
                    {
                      Name = r.Name,
                      Comment = r.Comment,
                      IncludeSubRecipesInStorage = r.IncludeSubRecipesInFile,
                      LocalizableText = r.NameTextId,
                      IsServerSideRecipe = true,
                      ReadValuesOnProcessChange = r.GetValuesFromProcessOnChange,
                      SaveRecipeValueChanges = r.SaveRecipeValueChanges,
                      SaveRecipeValuesOnChange = r.SaveRecipeValuesOnChange,
                      LoadOnStartup = r.LoadOnStartup,
                      SetRecipeValuesToProcessOnChange = r.SetRecipeValuesToProcessOnChange,
                      InitialRecipeDescription = r.InitialRecipeDescription,
                      LoggingCategoryName = r.LoggingCategoryName,
                      MemberDefinitions = r.Items?.Select(
                          v => new RemRecipeMemberDefinition
                            {
                              VariableFullName = v.Name,
                              LocalizableText = v.LocalizableName,
                              DefaultValue = (v as RecipeItemExt)?.DefaultValue,
                              SortIndex = v.SortIndex,
                              Comment = v.Comment
                            }
                        )
                        .ToArray() ?? new RemRecipeMemberDefinition[] { },
                      SubClasses = r.SubRecipes?.Select(
                          sc => new RemRecipeSubClassDefinition
                            {
                              Name = sc.RecipeName,
                              RecipeFileNameVariableFullName = sc.RecipeFileNameVariableFullName,
                              SortIndex = (sc as ProjectFileModel.ProjectFileFactoryMdb.SubRecipeMdbItem)?.SortIndex ?? 0,
                              Comment = sc.Comment
                            })
                        .ToArray() ??
                        new RemRecipeSubClassDefinition[] { }
                    });
              }
            })).ConfigureAwait(false)).ToArray();
    }

    /// <summary>
    ///    Method to get detailed information about changes for a given recipe file asynchronously.
    /// </summary>
    /// <param name="clientInfo">The information about the connection if a communicator instance is not equal to null; otherwise, the session ID.</param>
    /// <param name="className">Recipe class name.</param>
    /// <param name="fileName">Recipe file name.</param>
    /// <param name="filterClauses">Filter clauses.</param>
    /// <returns>Array of structures containing details about recipe member changes.</returns>
    public Task<RemRecipeChange[]> GetRecipeChangesAsync(
      RuntimeManagement.RemClientInformation clientInfo,
      string className,
      string fileName,
      RemClause[] filterClauses)
    {
      return
        InvokeInCommunicatorAsync(
          clientInfo,
          com =>
            {
              // Only the first filter built from the clauses is used; with no clauses it is null,
              // and the full time range with no user name applies.
              RecipeFilterCreator.RecipeSqlFilter recipeSqlFilter =
                new RecipeFilterCreator().CreateObject(filterClauses)
                  .FirstOrDefault();

              string[] memberNames = com.GetRecipeChanges(
                className,
                GetRecipeDirectory(className),
                fileName,
                recipeSqlFilter?.UserName,
                recipeSqlFilter?.MinTime ?? DateTime.MinValue,
                recipeSqlFilter?.MaxTime ?? DateTime.MaxValue,
                out DateTime[] timeStamps,
                out string[] userNames,
                out object[] oldValues,
                out object[] newValues);

              // A null result from storage means no changes and comes back as an empty array. A
              // non-null result assumes every out array has at least as many entries as
              // memberNames.
              if (memberNames == null)
              {
                return new RemRecipeChange[] { };
              }

              RemRecipeChange[] recipeChanges = new RemRecipeChange[memberNames.Length];

              for (int nIndex = 0; nIndex < memberNames.Length; nIndex++)
              {
                recipeChanges[nIndex] = new RemRecipeChange
                  {
                    VariableName = memberNames[nIndex],
                    UserName = userNames[nIndex],
                    Timestamp = timeStamps[nIndex],
                    NewValue = newValues[nIndex],
                    PreviousValue = oldValues[nIndex]
                  };
              }

              return recipeChanges;
            });
    }

    /// <summary>
    ///    Method to get file information about given recipe files asynchronously.
    /// </summary>
    /// <param name="clientInfo">The information about the connection if a communicator instance is not equal to null; otherwise, the session ID.</param>
    /// <param name="className">Recipe class name.</param>
    /// <param name="strFiles">File names.</param>
    /// <returns>Array of structures containing file property information.</returns>
    public Task<RemRecipeFileInfo[]> GetRecipeFileInfosAsync(
      RuntimeManagement.RemClientInformation clientInfo,
      string className,
      string[] strFiles)
    {
      return
        InvokeInCommunicatorAsync(
          clientInfo,
          com => strFiles.Select(fileName => com.GetRecipeInfo(className, GetRecipeDirectory(className), fileName))
            .ToArray());
    }

    /// <summary>
    ///    Method to check if the requested recipe is locked.
    /// </summary>
    /// <param name="clientInfo">The information about the connection if a communicator instance is not equal to null; otherwise, the session ID.</param>
    /// <param name="className">Recipe class name.</param>
    /// <returns>Recipe state of the requested recipe.</returns>
    public Task<RemRecipeLockInfo> GetRecipeLockStateAsync(RuntimeManagement.RemClientInformation clientInfo, string className)
    {
      return
        TaskFromCommunicatorResult(
          clientInfo,
          com =>
            {
              var state = com.GetRecipeLockState(className, out int count);

              return new RemRecipeLockInfo
                {
                  Count = count,
                  State = state
                };
            });
    }

    /// <summary>
    ///    Method to retrieve list of recipe notes asynchronously.
    /// </summary>
    /// <param name="clientInfo">The information about the connection if a communicator instance is not equal to null; otherwise, the session ID.</param>
    /// <param name="className">Recipe class name.</param>
    /// <param name="fileName">Name of recipe file to filter notes for.</param>
    /// <param name="filterClauses">Filter clauses.</param>
    /// <returns>List of remote note instances.</returns>
    public Task<RemRecipeNote[]> GetRecipeNotesAsync(RuntimeManagement.RemClientInformation clientInfo, string className, string fileName, RemClause[] filterClauses)
    {
      return
        InvokeInCommunicatorAsync(
          clientInfo,
          com =>
            {
              RecipeFilterCreator.RecipeSqlFilter recipeSqlFilter =
                new RecipeFilterCreator().CreateObject(filterClauses)
                  .FirstOrDefault();

              string[] strNotes = com.GetRecipeNotes(className,
                                                     GetRecipeDirectory(className),
                                                     fileName,
                                                     recipeSqlFilter.SafeGetProp(flt => flt.UserName),
                                                     recipeSqlFilter.SafeGetProp(flt => flt.MinTime),
                                                     recipeSqlFilter.SafeGetProp(flt => flt.MaxTime),
                                                     out DateTime[] timeStamps,
                                                     out string[] userNames,
                                                     out int[] nIDs);

              // A null list means no notes. The parallel out arrays are indexed by the note
              // position, so they must be at least as long as strNotes.
              if (strNotes == null)
              {
                return new RemRecipeNote[] { };
              }

              RemRecipeNote[] recipeNotes = new RemRecipeNote[strNotes.Length];

              for (int nIndex = 0; nIndex < strNotes.Length; nIndex++)
              {
                recipeNotes[nIndex] = new RemRecipeNote
                  {
                    Text = strNotes[nIndex],
                    UserName = userNames[nIndex],
                    Timestamp = timeStamps[nIndex],
                    ID = nIDs[nIndex]
                  };
              }

              return recipeNotes;
            });
    }

    /// <summary>
    ///    Method to get list of recipe member values in the buffer asynchronously.
    /// </summary>
    /// <param name="clientInfo">The information about the connection if a communicator instance is not equal to null; otherwise, the session ID.</param>
    /// <param name="className">Recipe class name.</param>
    /// <param name="memberNames">List of recipe member names.</param>
    /// <returns>List of remote recipe variable instances.</returns>
    public Task<RemRecipeValue[]> GetRecipeValuesAsync(RuntimeManagement.RemClientInformation clientInfo, string className, string[] memberNames)
    {
      return
        TaskFromCommunicatorResult(
          clientInfo,
          com => com.GetRecipeValues(className, memberNames));
    }


    /// <summary>
    ///    Method to get recipe values from file asynchronously.
    /// </summary>
    /// <param name="clientInfo">The information about the connection if a communicator instance is not equal to null; otherwise, the session ID.</param>
    /// <param name="className">Recipe class name.</param>
    /// <param name="fileName">Recipe file name.</param>
    /// <param name="memberNames">Recipe member names.</param>
    /// <param name="normalized">True to get normalized values, otherwise false.</param>
    /// <returns>The task containing a <see cref="RemRecipeValue"/> array.</returns>
    public Task<RemRecipeValue[]> GetRecipeValuesFromFileAsync(RuntimeManagement.RemClientInformation clientInfo, string className, string fileName, string[] memberNames, bool normalized)
    {
      return
        InvokeInCommunicatorAsync(
          clientInfo,
          com => com.GetRecipeValuesFromFile(className, GetRecipeDirectory(className), fileName, memberNames, normalized));
    }


    /// <summary>
    ///    Method to set values to process or to buffer asynchronously.
    /// </summary>
    /// <param name="clientInfo">The information about the connection if a communicator instance is not equal to null; otherwise, the session ID.</param>
    /// <param name="className">Recipe class name.</param>
    /// <param name="memberNames">Recipe member names.</param>
    /// <param name="values">Recipe member values.</param>
    /// <returns>Result of the asynchronous invocation of set recipe values (with additional information).</returns>
    public Task<RemRecipeActionAsyncResult> SetRecipeValuesAsync(RuntimeManagement.RemClientInformation clientInfo, string className, string[] memberNames, object[] values)
    {
      return
        TaskFromCommunicatorResult(
          clientInfo,
          com =>
            {
              var result =
                new RemRecipeActionAsyncResult { Data = com.SetRecipeValues(className, memberNames, values) };

              // The result is split into class and sub recipe parts, in the same way as after a
              // file load.
              return SplitRecipeMemberResults(result);
            });
    }

    /// <summary>
    ///    Method to lock recipe asynchronously.
    /// </summary>
    /// <param name="clientInfo">The information about the connection if a communicator instance is not equal to null; otherwise, the session ID.</param>
    /// <param name="strClass">Recipe class name.</param>
    /// <returns>True when the recipe was locked successfully, otherwise false.</returns>
    public Task<bool> TryLockRecipeAsync(RuntimeManagement.RemClientInformation clientInfo, string strClass)
    {
      return
        InvokeInCommunicatorAsync(
          clientInfo,
          com => com.LockRecipe(strClass, 0));
    }


    /// <summary>
    ///    Method to delete a recipe note asynchronously.
    /// </summary>
    /// <param name="clientInfo">The information about the connection if a communicator instance is not equal to null; otherwise, the session ID.</param>
    /// <param name="strClass">Recipe class name.</param>
    /// <param name="nNoteID">Unique identifier of the recipe note.</param>
    /// <returns>True if the recipe note was deleted successfully, otherwise false.</returns>
    public Task<bool> RemoveRecipeNoteAsync(RuntimeManagement.RemClientInformation clientInfo, string strClass, int nNoteID)
    {
      return
        TaskFromCommunicatorResult(
          clientInfo,
          com =>
            {
              var result = com.RemoveRecipeNote(strClass, nNoteID);

              // A failed removal sends no notification.
              if (!result)
              {
                return false;
              }

              // A deleted note is sent with only its id set; text, user and timestamp stay at
              // their defaults.
              RemRecipeNote deletedNote = new RemRecipeNote
                {
                  ID = nNoteID
                };
              InvokeNotesChanged(com, clientInfo.ClientId, strClass, RemRecipeNotesChangeAction.Remove, deletedNote);

              return true;
            });
    }

    /// <summary>
    ///    Method to unlock all recipes asynchronously.
    /// </summary>
    /// <param name="clientInfo">The information about the connection if a communicator instance is not equal to null; otherwise, the session ID.</param>
    /// <returns>True if all recipes were unlocked successfully, otherwise false.</returns>
    public Task<bool> UnlockAllRecipesAsync(RuntimeManagement.RemClientInformation clientInfo)
    {
      return
        TaskFromCommunicatorResult(
          clientInfo,
          com => com.UnlockAllRecipes());
    }

    /// <summary>
    ///    Method to unlock recipe asynchronously.
    /// </summary>
    /// <param name="clientInfo">The information about the connection if a communicator instance is not equal to null; otherwise, the session ID.</param>
    /// <param name="strClass">Recipe class name.</param>
    /// <param name="bForceUnlock">If true, the recipe will be unlocked even if previously locked by another instance.</param>
    /// <returns>True if the recipe was unlocked successfully, otherwise false.</returns>
    public Task<bool> UnlockRecipeAsync(RuntimeManagement.RemClientInformation clientInfo, string strClass, bool bForceUnlock)
    {
      return
        TaskFromCommunicatorResult(
          clientInfo,
          com => com.UnlockRecipe(strClass, bForceUnlock));
    }


    /// <summary>
    ///    Method to lock recipe with timeout asynchronously.
    /// </summary>
    /// <param name="clientInfo">The information about the connection if a communicator instance is not equal to null; otherwise, the session ID.</param>
    /// <param name="className">Recipe class name.</param>
    /// <param name="timeOut">Time to wait for the requested recipe to be unlocked by its current owner if required.</param>
    /// <returns>Returns the recipe lock state result.</returns>
    public Task<RemRecipeLock> LockRecipeAsync(RuntimeManagement.RemClientInformation clientInfo, string className, TimeSpan timeOut)
    {
      return
        InvokeInCommunicatorAsync(
          clientInfo,
          com =>
            {
              // TotalMilliseconds is a double, and Convert.ToInt32 rounds it and throws
              // OverflowException above about 24.8 days, for example TimeSpan.FromDays(25).
              bool success = com.LockRecipe(className, Convert.ToInt32(timeOut.TotalMilliseconds));

              // Locked is true in both cases; the caller learns whether it holds the lock from
              // Owner, which is this communicator's id on success and the literal "other"
              // otherwise.
              return new RemRecipeLock
                {
                  Locked = true,
                  Owner = success ? com.ClientId.ToString() : "other"
                };
            });
    }

    /// <summary>
    ///    Method to load recipe members to process asynchronously.
    /// </summary>
    /// <param name="clientInfo">The information about the connection if a communicator instance is not equal to null; otherwise, the session ID.</param>
    /// <param name="className">Recipe class name.</param>
    /// <param name="fileName">Recipe file name.</param>
    /// <param name="normalized">
    ///    If true, the recipe members will be set to the default value, if they are not is present in the requested recipe file or are excluded.
    /// </param>
    /// <returns>Result of the asynchronous invocation (with additional information).</returns>
    public async Task<RemRecipeActionAsyncResult> LoadValuesFromFileAsync(
      RuntimeManagement.RemClientInformation clientInfo,
      string className,
      string fileName,
      bool normalized)
    {
      var result =
        await InvokeInCommunicator(
            clientInfo,
            async com =>
              {
                // The flat sub recipe name list is passed so that the load covers the sub recipes
                // stored together with this class.
                var res = await com.LoadRecipeAsync(
                  className,
                  GetFlatSubRecipeNames(className).ToArray(),
                  GetRecipeDirectory(className),
                  fileName,
                  normalized).ConfigureAwait(false);

                return SplitRecipeMemberResults(res);
              }).ConfigureAwait(false);

      // Other clients are told about the load only after it has finished, and they get the split
      // result: one callback entry for the class, then one for each sub recipe.
      communicators.SendCallbackToOthers(clientInfo.ClientId, c => c.RecipeCallback?.Invoke(ToRecipeCallbackData(result, RemRecipeChangedAction.Loaded)));

      return result;
    }

    private static RemRecipeCallbackData[] ToRecipeCallbackData(
      RemRecipeActionAsyncResult result,
      RemRecipeChangedAction action)
    {
      var definitions = new List<RemRecipeCallbackData>
        {
          new RemRecipeCallbackData
            {
              Action = action,
              Result = result.Data,
              Source = RemRecipeChangedSource.System
            }
        };

      // SubRecipesData must be non-null here; it is set only by the split in
      // SplitRecipeMemberResults, so a result that was never split has to bring its own array.
      definitions.AddRange(result.SubRecipesData.Select(
                             (d) => new RemRecipeCallbackData
                               {
                                 Action = action,
                                 Result = d,
                                 Source = RemRecipeChangedSource.System
                               }));

      return definitions.ToArray();
    }

    private RemRecipeActionAsyncResult SplitRecipeMemberResults(RemRecipeActionAsyncResult result)
    {
      // A null MemberResults array makes this comparison false, so the split still runs and
      // ToDictionary below throws on the null source; only an empty array returns early.
      if (result.Data.MemberResults?.Length == 0)
      {
        return result;
      }

      // Splitting applies only when the class is known and stores its sub recipes in the same
      // file; otherwise the result goes back with one combined Data entry and SubRecipesData
      // untouched.
      if (recipes.TryGetValue(result.Data.Class, out RecipeExt r) && r.IncludeSubRecipesInFile)
      {
        // ToDictionary throws on a duplicate VariableName, so every member result must name a
        // different variable.
        var memberResultsDict = result.Data.MemberResults.ToDictionary(mr => mr.VariableName);

        // Only sub recipes that themselves include sub recipes in file are descended into, and
        // disabled ones are dropped from the output.
        IEnumerable<RecipeExt> subRecipes = GetFlatSubRecipes(r, sr => sr.IncludeSubRecipesInFile)
            .Where(sr => sr.Enabled);

        result.SubRecipesData = subRecipes.Select(
            subRecipe =>
            {
              // Each sub recipe gets only the member results whose variable names it selects; the
              // lookup hands null to SelectRecipeMembers for names that have no result.
              var memberResults =
                  SelectMemberResults(subRecipe, varName => memberResultsDict.TryGetValue(varName, out var mr) ? mr : null).ToArray();

              // The combined error of each clone merges the overall error with the errors of just
              // that sub recipe's members.
              return CopyResultData(
                result.Data,
                memberResults,
                subRecipe.Name,
                GetOverallSuccess(result.Data.Error, memberResults));
            })
          .ToArray();

        // This runs after the sub recipe split, which reads result.Data, so result.Data is
        // replaced only at the end and the clones above copy from the unsplit data.
        var classMemberResults =
            SelectMemberResults(r, varName => memberResultsDict.TryGetValue(varName, out var mr) ? mr : null).ToArray();

        // A null recipe name here marks the class-level entry, as opposed to the sub recipe
        // entries built above.
        result.Data = CopyResultData(
          result.Data,
          classMemberResults,
          null,
          GetOverallSuccess(result.Data.Error, classMemberResults));
      }

      return result;
    }
  }
}
