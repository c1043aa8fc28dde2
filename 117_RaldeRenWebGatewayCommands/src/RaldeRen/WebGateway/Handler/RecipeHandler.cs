/*
 * Serves recipe requests for the web gateway by turning each query object into a call on the
 * recipe manager or variable manager of the remote client held in HandlerBase, then copying the
 * awaited result into a matching response object. Methods that return recipe values also fetch
 * variable infos, which give each variable's data type, and turn DateTime values into JavaScript
 * milliseconds. Methods that take values or time filters turn incoming millisecond longs back into
 * DateTime, with a flag that depends on the project file type. Attach and detach requests
 * subscribe or unsubscribe four recipe manager events, guarded by per-event flags, and each event
 * handler forwards what it receives as a command through commandHandler. Those flags are the only
 * state this class keeps beyond the handler and client it passes to its base.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RaldeRen.Diagnostics;
using RaldeRen.Extensions;
using RaldeRen.ProjectFileModel;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.Filter;
using RaldeRen.Runtime.System;
using RaldeRen.Runtime.System.Recipe;
using RaldeRen.WebGateway.Commands.Recipe;
using RaldeRen.WebGateway.Commands.Subclasses;
using RaldeRen.WebGateway.Diagnostics;

namespace RaldeRen.WebGateway.Handler
{
   /// <summary>
   /// Each public method handles one request type, and methods share no data between calls other
   /// than the four subscription flags.
   /// </summary>
   internal class RecipeHandler : HandlerBase
   {
      #region Private Fields

      /// <summary>
      /// Used as the module name when SetDefaultValuesAsync traces an unparsable default value
      /// source.
      /// </summary>
      private const string TraceModuleName = "WebGateway";

      // only attach once
      private bool isRecipeLockStateChangedAttached,
                   isRecipeBufferChangedAttached,
                   isRecipeNotesChangedAttached,
                   isRecipeFileChangedAttached;

      #endregion // Private Fields

      #region Constructors & Destructor

      /// <summary>
      /// The handler and client go straight to the base class, which exposes them as commandHandler
      /// and raldeRenClient to every method here.
      /// </summary>
      public RecipeHandler(ICommandHandler commandHandler, ServerRuntimeClient vwClient)
         : base(commandHandler, vwClient) { }

      #endregion // Constructors & Destructor

      #region Public Methods & Operators

      /// <summary>
      /// The requested class name is echoed back, and a null name list from the manager becomes a
      /// null RecipeFileNames through the null-conditional ToList.
      /// </summary>
      public async Task<RRecipeClassGetFileNames> GetRecipeFileNamesAsync(QRecipeClassGetFileNames q)
      {
         var compatibleFileNames = await raldeRenClient.RecipeManager.GetRecipeFileNamesAsync(q.RecipeClassName).ConfigureAwait(false);

         var response = new RRecipeClassGetFileNames
         {
            RecipeClassName = q.RecipeClassName,
            RecipeFileNames = compatibleFileNames?.ToList()
         };

         return response;
      }

      /// <summary>
      /// A missing file info is reported as Success false with null text fields and
      /// TimeOfLastChange of -1. -1 serves as the "unknown" time marker.
      /// </summary>
      public async Task<RRecipeServiceGetRecipeFile> GetRecipeFileAsync(QRecipeServiceGetRecipeFile q)
      {
         var compatibleFileInfo = await raldeRenClient.RecipeManager.GetRecipeFileInfoAsync(q.RecipeClassName, q.RecipeFileName).ConfigureAwait(false);

         var response = new RRecipeServiceGetRecipeFile
         {
            Success = compatibleFileInfo != null,
            Description = compatibleFileInfo?.Description,
            TimeOfLastChange = compatibleFileInfo?.LastChanged.UtcDateTime.ToJavaScriptMilliseconds(TimeSpan.Zero) ?? -1L,
            SavedByUser = compatibleFileInfo?.UserName,
            SavedByMachine = compatibleFileInfo?.MachineName
         };

         return response;
      }

      /// <summary>
      /// Returns every recipe class name the manager knows, copied into a list.
      /// </summary>
      public async Task<RRecipeServiceGetRecipeClassNames> GetRecipeClassNamesAsync(QRecipeServiceGetRecipeClassNames a)
      {
         var recipeClasNamess = await raldeRenClient.RecipeManager.GetRecipeClassNamesAsync().ConfigureAwait(false);

         var response = new RRecipeServiceGetRecipeClassNames
         {
            RecipeClassNames = recipeClasNamess.ToList()
         };

         return response;
      }

      /// <summary>
      /// Builds a full class description from four manager calls: definition, lock state, file
      /// names and class info.
      /// </summary>
      public async Task<RRecipeServiceGetRecipeClass> GetRecipeClassAsync(QRecipeServiceGetRecipeClass q)
      {
         var compatibleRecipeClassDefinition = await raldeRenClient.RecipeManager.GetRecipeClassDefinitionAsync(q.RecipeClassName).ConfigureAwait(false);
         // An unknown class ends here with Exists false and only the name set, so none of the
         // later calls are made for it.
         if(compatibleRecipeClassDefinition == null)
         {
            return new RRecipeServiceGetRecipeClass
            {
               Exists = false,
               Name = q.RecipeClassName
            };
         }

         var lockInfo = await raldeRenClient.RecipeManager.GetRecipeLockStateAsync(q.RecipeClassName).ConfigureAwait(false);
         var fileNames = await raldeRenClient.RecipeManager.GetRecipeFileNamesAsync(q.RecipeClassName).ConfigureAwait(false);

         // The class info may be null. The change flags then fall back to false, and the three
         // last-recipe fields become null.
         var compatibleRecipeClassInfo = await raldeRenClient.RecipeManager.GetRecipeClassInfoAsync(q.RecipeClassName).ConfigureAwait(false);
         var response = new RRecipeServiceGetRecipeClass
         {
            Exists = true,
            FileNames = fileNames?.ToList(),
            LockState = lockInfo.State.ToString(),
            Name = q.RecipeClassName,
            SubRecipes = compatibleRecipeClassDefinition.SubClasses?.Select(sr => sr.ToCustomModel()).ToList(),
            InitialRecipeDescription = compatibleRecipeClassDefinition.InitialRecipeDescription,
            IncludeSubRecipesInStorage = compatibleRecipeClassDefinition.IncludeSubRecipesInStorage,
            LocalizableText = compatibleRecipeClassDefinition.LocalizableText,
            Comment = compatibleRecipeClassDefinition.Comment,
            IsServerSideRecipe = compatibleRecipeClassDefinition.IsServerSideRecipe,
            LoadOnStartup = compatibleRecipeClassDefinition.LoadOnStartup,
            SaveRecipeValueChanges = compatibleRecipeClassDefinition.SaveRecipeValueChanges,
            SetRecipeValuesToProcessOnChange = compatibleRecipeClassDefinition.SetRecipeValuesToProcessOnChange,
            SaveRecipeValuesOnChange = compatibleRecipeClassDefinition.SaveRecipeValuesOnChange,
            ReadValuesOnProcessChange = compatibleRecipeClassDefinition.ReadValuesOnProcessChange,
            LoggingCategoryName = compatibleRecipeClassDefinition.LoggingCategoryName,
            HasChangesForFile = compatibleRecipeClassInfo?.HasChangesForFile ?? false,
            HasChangesForProcess = compatibleRecipeClassInfo?.HasChangesForPlc ?? false,
            LastRecipeLoadedToBuffer = compatibleRecipeClassInfo?.LastRecipeLoadedToBuffer.ToCustomModel(),
            LastRecipeSentToProcess = compatibleRecipeClassInfo?.LastRecipeSentToProcess.ToCustomModel(),
            LastRecipeSavedToFile = compatibleRecipeClassInfo?.LastRecipeSavedToFile.ToCustomModel()
         };

         return response;
      }

      /// <summary>
      /// A null name array from the manager gives a null VariableNames list.
      /// </summary>
      public async Task<RRecipeClassGetVariableNames> GetRecipeClassVariableNamesAsync(QRecipeClassGetVariableNames q)
      {
         var variableNames = await raldeRenClient.RecipeManager.GetRecipeClassVariableNamesAsync(q.RecipeClassName).ConfigureAwait(false);

         var response = new RRecipeClassGetVariableNames
         {
            VariableNames = variableNames?.ToList()
         };

         return response;
      }

      /// <summary>
      /// Reads the current buffer values of a recipe class, either for the requested variables or,
      /// when VariableNames is null, for whatever the manager returns for a null name array.
      /// </summary>
      public async Task<RRecipeClassGetValues> GetRecipeClassValuesAsync(QRecipeClassGetValues q)
      {
         var values = await raldeRenClient.RecipeManager.GetRecipeValuesAsync(q.RecipeClassName, q.VariableNames?.ToArray()).ConfigureAwait(false);
         // Variable infos are requested for the value names in the same order, so varInfos[index]
         // describes values[index]. The loop below depends on that positional match.
         var varInfos = values != null
                        ? await raldeRenClient.VariableManager.GetVariableInfosAsync(values.Select(val => val.VariableName)).ConfigureAwait(false)
                        : null;

         // When values is null, the response is returned as constructed, with nothing added to its
         // lists.
         var response = new RRecipeClassGetValues();
         if(values != null)
         {
            // The four lists are filled in the same step, so entry i in each list describes the
            // same variable.
            for(int index = 0; index < values.Length; index++)
            {
               response.VariableNames.Add(values[index].VariableName);
               response.DataTypes.Add(varInfos[index].DataType.ToString());
               // DateTime values are sent as JavaScript milliseconds with a zero offset. Values of
               // every other type go out unchanged.
               if(varInfos[index].DataType == System.TypeCode.DateTime)
               {
                  response.Values.Add(((DateTime)values[index].Value).ToJavaScriptMilliseconds(TimeSpan.Zero));
               }
               else
               {
                  response.Values.Add(values[index].Value);
               }
               response.ErrorCodes.Add(values[index].ErrorCode.ToString());
            }
         }

         return response;
      }

      /// <summary>
      /// Writes values into the recipe buffer. q.Values is read by the same index as
      /// q.VariableNames, so the two lists must line up and Values must have at least as many
      /// entries.
      /// </summary>
      public async Task<RRecipeClassSetValues> SetRecipeClassValuesAsync(QRecipeClassSetValues q)
      {
         var recipeVarInfos = await raldeRenClient.VariableManager.GetVariableInfosAsync(q.VariableNames).ConfigureAwait(false);
         var values = new object[q.VariableNames.Count];
         for(int i = 0; i < q.VariableNames.Count; i++)
         {
            // A DateTime variable whose incoming value is not already a DateTime is treated as a
            // millisecond long. The flag passed to ToDateTime is true only for RaldeRenXml project
            // files.
            if(recipeVarInfos[i].DataType == System.TypeCode.DateTime && !(q.Values[i] is DateTime))
            {
               values[i] = ((long)q.Values[i]).ToDateTime(commandHandler.ProjectFileType == ProjectFileType.RaldeRenXml);
            }
            else
            {
               values[i] = q.Values[i];
            }
         }

         // The converted values and the names go to the manager as parallel arrays. Its async
         // result is mapped into the response model.
         var asyncResult = await raldeRenClient.RecipeManager.SetRecipeValuesAsync(q.RecipeClassName, q.VariableNames.ToArray(), values).ConfigureAwait(false);
         var response = new RRecipeClassSetValues
         {
            Result = asyncResult.ToCustomModel()
         };

         return response;
      }

      /// <summary>
      /// Asks the manager to write the class's buffer values to the process and maps the resulting
      /// async result.
      /// </summary>
      public async Task<RRecipeClassWriteBufferToProcess> WriteRecipeBufferToProcessAsync(QRecipeClassWriteBufferToProcess q)
      {
         var asyncResult = await raldeRenClient.RecipeManager.WriteValuesToProcessAsync(q.RecipeClassName).ConfigureAwait(false);
         var response = new RRecipeClassWriteBufferToProcess
         {
            Result = asyncResult.ToCustomModel()
         };

         return response;
      }

      /// <summary>
      /// The opposite direction: the process values are read into the recipe buffer.
      /// </summary>
      public async Task<RRecipeClassReadProcessToBuffer> ReadProcessToRecipeBufferAsync(QRecipeClassReadProcessToBuffer q)
      {
         var asyncResult = await raldeRenClient.RecipeManager.ReadValuesFromProcessAsync(q.RecipeClassName).ConfigureAwait(false);
         var response = new RRecipeClassReadProcessToBuffer
         {
            Result = asyncResult.ToCustomModel()
         };

         return response;
      }

      /// <summary>
      /// Loads the values of a file into the buffer. Normalized is passed through unchanged to the
      /// manager.
      /// </summary>
      public async Task<RRecipeClassLoadFromFileToBuffer> LoadRecipeClassValuesFromFileAsync(QRecipeClassLoadFromFileToBuffer q)
      {
         var asyncResult = await raldeRenClient.RecipeManager.LoadValuesFromFileAsync(q.RecipeClassName, q.FileName, q.Normalized).ConfigureAwait(false);
         var response = new RRecipeClassLoadFromFileToBuffer
         {
            Result = asyncResult.ToCustomModel()
         };

         return response;
      }

      /// <summary>
      /// Reads values from a recipe file without loading them into the buffer. The output has the
      /// same shape as GetRecipeClassValuesAsync.
      /// </summary>
      public async Task<RRecipeServiceLoadRecipeFileValues> GetRecipeValuesFromFile(QRecipeServiceLoadRecipeFileValues q)
      {
         var variableNames = q.VariableNames?.ToArray();
         // Without requested names, every variable name of the class is fetched. This gives the
         // same array for both the file read and the variable info lookup.
         if (variableNames == null)
         {
            variableNames = await raldeRenClient.RecipeManager.GetRecipeClassVariableNamesAsync(q.RecipeClassName).ConfigureAwait(false);
         }
         var values = await raldeRenClient.RecipeManager.GetRecipeValuesFromFileAsync(q.RecipeClassName, q.FileName, variableNames, q.Normalized).ConfigureAwait(false);

         var response = new RRecipeServiceLoadRecipeFileValues();
         if(values != null)
         {
            // Infos are looked up by the requested names rather than by the names in values. Index
            // matching therefore assumes the file values come back in the requested order.
            var varInfos = await raldeRenClient.VariableManager.GetVariableInfosAsync(variableNames).ConfigureAwait(false);
            for(int index = 0; index < values.Length; index++)
            {
               response.VariableNames.Add(values[index].VariableName);
               response.DataTypes.Add(varInfos[index].DataType.ToString());
               if(varInfos[index].DataType == System.TypeCode.DateTime)
               {
                  response.Values.Add(((DateTime)values[index].Value).ToJavaScriptMilliseconds(TimeSpan.Zero));
               }
               else
               {
                  response.Values.Add(values[index].Value);
               }
               response.ErrorCodes.Add(values[index].ErrorCode.ToString());
            }
         }

         return response;
      }

      /// <summary>
      /// The description, the ForceReplace flag and the Normalized flag are all passed through to
      /// the manager.
      /// </summary>
      public async Task<RRecipeClassSaveToFileFromBuffer> SaveRecipeClassValuesToFileAsync(QRecipeClassSaveToFileFromBuffer q)
      {
         var asyncResult = await raldeRenClient.RecipeManager.SaveValuesToFileAsync(q.RecipeClassName, q.FileName, q.Description, q.ForceReplace, q.Normalized).ConfigureAwait(false);
         var response = new RRecipeClassSaveToFileFromBuffer
         {
            Result = asyncResult.ToCustomModel()
         };

         return response;
      }

      /// <summary>
      /// Sends file values directly to the process, without loading them into the buffer first.
      /// </summary>
      public async Task<RRecipeClassLoadFromFileToProcess> LoadRecipeClassValuesFromFileToProcessAsync(QRecipeClassLoadFromFileToProcess q)
      {
         var asyncResult = await raldeRenClient.RecipeManager.SendFileValuesToProcessAsync(q.RecipeClassName, q.RecipeFileName, q.Normalized).ConfigureAwait(false);
         var response = new RRecipeClassLoadFromFileToProcess
         {
            Result = asyncResult.ToCustomModel()
         };

         return response;
      }

      /// <summary>
      /// Success is whatever the manager's try-lock returns.
      /// </summary>
      public async Task<RRecipeClassLockRecipe> LockRecipeClassAsync(QRecipeClassLockRecipe q)
      {
         var lockResult = await raldeRenClient.RecipeManager.TryLockRecipeAsync(q.RecipeClassName).ConfigureAwait(false);
         var response = new RRecipeClassLockRecipe
         {
            Success = lockResult
         };

         return response;
      }

      /// <summary>
      /// Force is passed through to the manager's unlock.
      /// </summary>
      public async Task<RRecipeClassUnlockRecipe> UnlockRecipeClassAsync(QRecipeClassUnlockRecipe q)
      {
         var unlockResult = await raldeRenClient.RecipeManager.UnlockRecipeAsync(q.RecipeClassName, q.Force).ConfigureAwait(false);
         var response = new RRecipeClassUnlockRecipe
         {
            Success = unlockResult
         };

         return response;
      }

      /// <summary>
      /// Releases the locks of all recipe classes in a single manager call.
      /// </summary>
      public async Task<RRecipeServiceUnlockAll> UnlockAllRecipeClassesAsync(QRecipeServiceUnlockAll q)
      {
         var unlockResult = await raldeRenClient.RecipeManager.UnlockAllRecipesAsync().ConfigureAwait(false);
         var response = new RRecipeServiceUnlockAll
         {
            Success = unlockResult
         };

         return response;
      }

      /// <summary>
      /// A null sub-recipe array from the manager gives a null SubRecipes list. Otherwise each
      /// sub-recipe is mapped separately.
      /// </summary>
      public async Task<RRecipeClassGetSubRecipes> GetSubRecipesAsync(QRecipeClassGetSubRecipes q)
      {
         var subRecipes = await raldeRenClient.RecipeManager.GetSubRecipesAsync(q.RecipeClassName).ConfigureAwait(false);

         var response = new RRecipeClassGetSubRecipes
         {
            SubRecipes = subRecipes?.Select(sr => sr.ToCustomModel()).ToList()
         };

         return response;
      }

      /// <summary>
      /// Success mirrors the manager's result for clearing the change records of the class.
      /// </summary>
      public async Task<RRecipeClassClearChanges> ClearRecipeChangesAsync(QRecipeClassClearChanges q)
      {
         var compatibleResult = await raldeRenClient.RecipeManager.ClearRecipeChangesAsync(q.RecipeClassName).ConfigureAwait(false);

         var response = new RRecipeClassClearChanges
         {
            Success = compatibleResult
         };

         return response;
      }

      /// <summary>
      /// Returns recorded value changes, optionally filtered by user, machine and a time range.
      /// </summary>
      public async Task<RRecipeClassGetChanges> GetRecipeChangesAsync(QRecipeClassGetChanges q)
      {
         RemClause[] clauses = null;
         // Clauses are built only when at least one filter is set. For example, an empty UserName
         // and MachineName with MinTime and MaxTime both 0 leave clauses null.
         if(!string.IsNullOrEmpty(q.UserName) || !string.IsNullOrEmpty(q.MachineName) || (q.MinTime != 0) || (q.MaxTime != 0))
         {
            // Empty strings become null here, so an unset name yields no clause for that field.
            string userName = string.Empty == q.UserName ? null : q.UserName;
            string machine = string.Empty == q.MachineName ? null : q.MachineName;
            // A time of 0 means that bound is unset. Any other value is read as milliseconds and
            // converted with the same project-file flag used for value writes.
            DateTime? minDateTime = q.MinTime != 0 ? long.Parse(q.MinTime.ToString()).ToDateTime(commandHandler.ProjectFileType == ProjectFileType.RaldeRenXml) : (DateTime?)null;
            DateTime? maxDateTime = q.MaxTime != 0 ? long.Parse(q.MaxTime.ToString()).ToDateTime(commandHandler.ProjectFileType == ProjectFileType.RaldeRenXml) : (DateTime?)null;
            clauses = RecipeClauseBuilder.BuildClauses(userName, machine, minDateTime, maxDateTime);
         }
         var changes = await raldeRenClient.RecipeManager.GetRecipeChangesAsync(q.RecipeClassName, q.FileName, clauses).ConfigureAwait(false);
         System.TypeCode[] dataTypes = null;
         if (changes != null)
         {
            dataTypes = new System.TypeCode[changes.Length];
            // Infos are fetched in the order of changes, so varInfos[i] gives the type of
            // changes[i].
            var varInfos = await raldeRenClient.VariableManager.GetVariableInfosAsync(changes.Select(c => c.VariableName)).ConfigureAwait(false);
            for (int i = 0; i < changes.Length; i++)
            {
               if (varInfos[i].DataType == System.TypeCode.DateTime)
               {
                  // For DateTime variables, the previous and new values are replaced in the change
                  // objects themselves with JavaScript milliseconds before mapping.
                  changes[i].PreviousValue = ((DateTime)(changes[i].PreviousValue)).ToJavaScriptMilliseconds(TimeSpan.Zero);
                  changes[i].NewValue = ((DateTime)(changes[i].NewValue)).ToJavaScriptMilliseconds(TimeSpan.Zero);
               }
               dataTypes[i] = varInfos[i].DataType;
            }
         }
         // Each change is paired with its data type by index through Zip. When changes is null,
         // the null-conditional stops before Zip, so the null dataTypes is never used.
         var response = new RRecipeClassGetChanges
         {
            Changes = changes?.Zip(dataTypes, Tuple.Create)
                              .Select(changeAndDataType => changeAndDataType.Item1.ToCustomModel(changeAndDataType.Item2))
                              .ToList(),
         };
         return response;
      }

      /// <summary>
      /// Fetches notes with the same filter rules as GetRecipeChangesAsync.
      /// </summary>
      public async Task<RRecipeClassGetNotes> GetRecipeNotesAsync(QRecipeClassGetNotes q)
      {
         RemClause[] clauses = null;
         if (!string.IsNullOrEmpty(q.UserName) || !string.IsNullOrEmpty(q.MachineName) || (q.MinTime != 0) || (q.MaxTime != 0))
         {
            // Unlike the change query, empty names are passed on as given. So with only a time
            // filter set, an empty UserName reaches the clause builder as an empty string.
            string userName = q.UserName;
            string machine = q.MachineName;
            DateTime? minDateTime = q.MinTime != 0 ? long.Parse(q.MinTime.ToString()).ToDateTime(commandHandler.ProjectFileType == ProjectFileType.RaldeRenXml) : (DateTime?)null;
            DateTime? maxDateTime = q.MaxTime != 0 ? long.Parse(q.MaxTime.ToString()).ToDateTime(commandHandler.ProjectFileType == ProjectFileType.RaldeRenXml) : (DateTime?)null;
            clauses = RecipeClauseBuilder.BuildClauses(userName, machine, minDateTime, maxDateTime);
         }
         var notes = await raldeRenClient.RecipeManager.GetRecipeNotesAsync(q.RecipeClassName, q.FileName, clauses).ConfigureAwait(false);

         // Success reports only whether the manager returned a note array. An empty array still
         // counts as success.
         var response = new RRecipeClassGetNotes
         {
            Success = notes != null,
            Notes = notes?.Select(n => n.ToCustomModel()).ToList()
         };
         return response;
      }

      public async Task<RRecipeClassRemoveNote> RemoveRecipeNoteAsync(QRecipeClassRemoveNote q)
      {
         // The note to remove is chosen by the ID given in the request.
         var result = await raldeRenClient.RecipeManager.RemoveRecipeNoteAsync(q.RecipeClassName, q.ID).ConfigureAwait(false);
         var response = new RRecipeClassRemoveNote
         {
            Success = result
         };
         return response;
      }

      public async Task<RRecipeClassClearNotes> ClearRecipeNotesAsync(QRecipeClassClearNotes q)
      {
         // Success mirrors the manager's result for removing all notes of the class.
         var result = await raldeRenClient.RecipeManager.ClearRecipeNotesAsync(q.RecipeClassName).ConfigureAwait(false);
         var response = new RRecipeClassClearNotes
         {
            Success = result
         };
         return response;
      }

      public async Task<RRecipeClassAddNote> AddRecipeNoteAsync(QRecipeClassAddNote q)
      {
         // The manager returns the new note's ID. A value of 0 or less is reported as failure, and
         // that value is still passed back in ID.
         var result = await raldeRenClient.RecipeManager.AddRecipeNoteAsync(q.RecipeClassName, q.NoteText).ConfigureAwait(false);
         var response = new RRecipeClassAddNote
         {
            Success = result > 0,
            ID = result
         };
         return response;
      }

      public async Task<RGetRecipeLockState> GetRecipeLockStateAsync(QGetRecipeLockState q)
      {
         // A null lock state gives a null State and a Count of -1.
         var result = await raldeRenClient.RecipeManager.GetRecipeLockStateAsync(q.RecipeClassName).ConfigureAwait(false);
         var response = new RGetRecipeLockState
         {
            State = result?.State.ToString(),
            Count = result?.Count ?? -1
         };
         return response;
      }

      public Task<RRecipeClassAttachLockStateChanged> AttachRecipeLockStateChangedAsync(QRecipeClassAttachLockStateChanged a)
      {
         // The flag stops repeated attach requests from adding the handler again, so each lock
         // change produces only one command.
         if(!isRecipeLockStateChangedAttached)
         {
            isRecipeLockStateChangedAttached = true;
            raldeRenClient.RecipeManager.RecipeLockChanged += HandleRecipeLockChanged;
         }

         return Task.FromResult(new RRecipeClassAttachLockStateChanged());
      }

      public Task<RRecipeClassDetachLockStateChanged> DetachRecipeLockStateChangedAsync(QRecipeClassDetachLockStateChanged a)
      {
         // The flag is cleared and the handler removed even without a prior attach. This lets a
         // later attach subscribe again.
         isRecipeLockStateChangedAttached = false;
         raldeRenClient.RecipeManager.RecipeLockChanged -= HandleRecipeLockChanged;

         return Task.FromResult(new RRecipeClassDetachLockStateChanged());
      }

      /// <summary>
      /// Sends the class name, lock flag and owner of each lock change to the gateway client as a
      /// LockStateChanged command.
      /// </summary>
      private void HandleRecipeLockChanged(object sender, RemRecipeLockChangedEventArgs e)
      {
         commandHandler.SendCommand(new LockStateChanged
         {
            RecipeClassName = e.ClassName,
            Locked = e.Locked,
            Owner = e.Owner
         });
      }

      public Task<RAttachRecipeBufferChanged> AttachRecipeBufferChangedAsync(QAttachRecipeBufferChanged a)
      {
         // Follows the same once-only guard as the lock event, using its own flag.
         if(!isRecipeBufferChangedAttached)
         {
            isRecipeBufferChangedAttached = true;
            raldeRenClient.RecipeManager.RecipeBufferChanged += HandleRecipeBufferChanged;
         }

         return Task.FromResult(new RAttachRecipeBufferChanged());
      }

      public Task<RDetachRecipeBufferChanged> DetachRecipeBufferChangedAsync(QDetachRecipeBufferChanged a)
      {
         // Resets the buffer flag so that a later attach request subscribes again.
         isRecipeBufferChangedAttached = false;
         raldeRenClient.RecipeManager.RecipeBufferChanged -= HandleRecipeBufferChanged;

         return Task.FromResult(new RDetachRecipeBufferChanged());
      }

      private void HandleRecipeBufferChanged(object sender, RemRecipeCallbackData[] eventArgs)
      {
         // A null or empty callback array sends no command.
         if(eventArgs.IsNullOrEmpty())
         {
            return;
         }

         // All changed buffer entries from one event are mapped and sent together in a single
         // command.
         var cmd = new RecipeBufferChanged();
         cmd.AddRange(eventArgs.Select(e => e.ToCustomModel()));

         commandHandler.SendCommand(cmd);
      }

      public Task<RAttachRecipeNotesChanged> AttachRecipeNotesChangedAsync(QAttachRecipeNotesChanged a)
      {
         // Follows the same once-only guard, using the notes flag.
         if(!isRecipeNotesChangedAttached)
         {
            isRecipeNotesChangedAttached = true;
            raldeRenClient.RecipeManager.RecipeNotesChanged += HandleRecipeNotesChanged;
         }

         return Task.FromResult(new RAttachRecipeNotesChanged());
      }

      public Task<RDetachRecipeNotesChanged> DetachRecipeNotesChangedAsync(QDetachRecipeNotesChanged a)
      {
         // Resets the notes flag so that a later attach request subscribes again.
         isRecipeNotesChangedAttached = false;
         raldeRenClient.RecipeManager.RecipeNotesChanged -= HandleRecipeNotesChanged;

         return Task.FromResult(new RDetachRecipeNotesChanged());
      }

      private void HandleRecipeNotesChanged(object sender, RemRecipeNotesChange[] eventArgs)
      {
         // A null or empty change array sends no command.
         if (eventArgs.IsNullOrEmpty())
         {
            return;
         }

         // All note changes from one event are mapped and sent together in a single command.
         var cmd = new RecipeNotesChanged();
         cmd.AddRange(eventArgs.Select(e => e.ToCustomModel()));

         commandHandler.SendCommand(cmd);
      }

      public Task<RAttachRecipeFileChanged> AttachRecipeFileChangedAsync(QAttachRecipeFileChanged a)
      {
         // Follows the same once-only guard, using the file flag.
         if(!isRecipeFileChangedAttached)
         {
            isRecipeFileChangedAttached = true;
            raldeRenClient.RecipeManager.RecipeFileChanged += HandleRecipeFileChanged;
         }
         return Task.FromResult(new RAttachRecipeFileChanged());
      }

      public Task<RDetachRecipeFileChanged> DetachRecipeFileChangedAsync(QDetachRecipeFileChanged a)
      {
         // Resets the file flag so that a later attach request subscribes again.
         isRecipeFileChangedAttached = false;
         raldeRenClient.RecipeManager.RecipeFileChanged -= HandleRecipeFileChanged;

         return Task.FromResult(new RDetachRecipeFileChanged());
      }

      private void HandleRecipeFileChanged(object sender, RecipeFileChangedEventArgs eventArgs)
      {
         // The file action is sent as its enum name, and Directory is always null in this command.
         var cmd = new RecipeFileChanged
         {
            FileAction = eventArgs.FileAction.ToString(),
            ClassName = eventArgs.ClassName,
            Name = eventArgs.Name,
            Directory = null,
            User = eventArgs.User,
            Machine = eventArgs.Machine
         };

         commandHandler.SendCommand(cmd);
      }

      public async Task<RRecipeClassDeleteFile> DeleteFile(QRecipeClassDeleteFile q)
      {
         // The delete result is returned to the caller as its string form.
         var result = await raldeRenClient.RecipeManager.DeleteRecipeFileAsync(q.RecipeClassName, q.FileName).ConfigureAwait(false);
         var response = new RRecipeClassDeleteFile
         {
            Result = result.ToString()
         };

         return response;
      }

      public async Task<RGetCurrentRecipePath> GetCurrentRecipePathAsync(QGetCurrentRecipePath q)
      {
         // The current path string is passed back as the manager returns it.
         var result = await raldeRenClient.RecipeManager.GetCurrentRecipePathAsync(q.RecipeClassName).ConfigureAwait(false);

         var response = new RGetCurrentRecipePath
         {
            CurrentPath = result
         };

         return response;
      }

      public async Task<RSetCurrentRecipePath> SetCurrentRecipePathAsync(QSetCurrentRecipePath q)
      {
         // The result of setting the path is returned as its string form.
         var result = await raldeRenClient.RecipeManager.SetCurrentRecipePathAsync(q.RecipeClassName, q.NewPath).ConfigureAwait(false);

         var response = new RSetCurrentRecipePath
         {
            Result = result.ToString()
         };

         return response;
      }

      public async Task<RIsExistingRecipeFile> IsExistingRecipeFileAsync(QIsExistingRecipeFile q)
      {
         // Exists is the manager's boolean answer for the given class and file name.
         var result = await raldeRenClient.RecipeManager.IsExistingRecipeFileAsync(q.RecipeClassName, q.FileName).ConfigureAwait(false);

         var response = new RIsExistingRecipeFile
         {
            Exists = result
         };

         return response;
      }

      public async Task<RSetRecipeDefaultValues> SetDefaultValuesAsync(QSetRecipeDefaultValues q)
      {
         // Variable is the source used unless a non-null request value parses to another one.
         // Parsing ignores case, so "variable" also matches.
         var source = RemRecipeDefaultValueSource.Variable;
         // A null DefaultValueSource falls back to Variable without a trace. Only a non-null
         // value that fails to parse is logged.
         if (q.DefaultValueSource != null && !Enum.TryParse(q.DefaultValueSource, true, out source))
         {
            DebugTrace.WriteLine(DebugTraceLevel.Information, TraceModuleName, WebGatewayTraceGroups.Handler,
               string.Format("Failed to parse recipe default value source '{0}'. (Using '{1}' as fallback)", q.DefaultValueSource, RemRecipeDefaultValueSource.Variable));

            // Enum.TryParse sets the out value to the enum's default when it fails, so the
            // fallback must be assigned again here.
            source = RemRecipeDefaultValueSource.Variable;
         }

         // Recursive is passed through along with the chosen source.
         var asyncResult = await raldeRenClient.RecipeManager.SetDefaultValuesAsync(q.RecipeClassName, source, q.Recursive).ConfigureAwait(false);
         var response = new RSetRecipeDefaultValues
         {
            Result = asyncResult.ToCustomModel()
         };

         return response;
      }

      public async Task<RGetRecipeClassMemberDefinitions> GetRecipeClassMemberDefinitionsAsync(QGetRecipeClassMemberDefinitions q)
      {
         // A null result from the manager gives null MemberDefinitions. Otherwise each definition
         // is mapped to the gateway model.
         var memberDefinitions = await raldeRenClient.RecipeManager.GetRecipeClassMemberDefinitionsAsync(q.RecipeClassName).ConfigureAwait(false);

         var response = new RGetRecipeClassMemberDefinitions
         {
            MemberDefinitions = memberDefinitions?.Select(md => md.ToCustomModel()).ToList()
         };

         return response;
      }

      #endregion // Public Methods & Operators
   }
}
