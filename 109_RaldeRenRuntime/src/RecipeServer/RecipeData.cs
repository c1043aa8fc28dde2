/*
 * Holds one recipe buffer in memory and keeps it in step with its stored file, the process
 * variables and any sub-recipe buffers. One of two Create overloads builds a RecipeData: from
 * stored data, or from default values. Each Create call wraps every variable in a MemberValue
 * inside a concurrent ValueCollection. Values then change through SetNewValue, SetToDefaults and
 * process callbacks; each path runs MemberValue.CheckForChanges to find real differences, record
 * Change entries and set the HasChangesForFile and HasChangesForPLC flags.
 * CreateStorableRecipeData turns the current state back into a storable snapshot. Sub-recipes form
 * a parent tree that AttachToVariablesAsync walks to register every buffer for process value
 * callbacks.
 */
namespace RaldeRen.Runtime.RecipeServer
{
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using RaldeRen.Diagnostics;
using RaldeRen.ProjectFileModel;
using RaldeRen.Runtime.Database.QueryBuilder;
using RaldeRen.Runtime.Internals;
using RaldeRen.Runtime.Internals.Extensions;
using RaldeRen.Runtime.MultidimensionalArrays;
using RaldeRen.Runtime.Shared;
using RaldeRen.Runtime.StorageHandler;
using RaldeRen.Runtime.VariableServer;
using RaldeRen.RemoteService;
using RaldeRen.SystemLogging;
using RecipeSystemTraceSource = RaldeRen.Runtime.Internals.RuntimeServerAsync<RaldeRen.ProjectFileModel.RecipeSystem, RaldeRen.Runtime.RecipeServer.RecipeSystemTraceGroups>;

/// <summary>
/// One recipe buffer; it receives process value changes through IValueChangeCallback once
/// AttachToVariablesAsync has registered it.
/// </summary>
internal class RecipeData : IValueChangeCallback
{
	private readonly Recipe recipe;

	/// <summary>
	/// Null for a root buffer; set by AttachTo, and used to inherit the save settings and root
	/// recipe from the top of the tree.
	/// </summary>
	private RecipeData parent;
	private List<RecipeData> subRecipes;

	/// <summary>
	/// Maps each variable handle returned by the connection manager to its variable name; only
	/// filled in by AttachToVariablesAsync.
	/// </summary>
	private Dictionary<uint, string> variableConnections;
	private RecipeServer server;

	private string description;
	private string lastFileName;

	/// <summary>
	/// The tuple puts the machine id first, although the parameters take the class name first.
	/// </summary>
	internal static (Guid machineName, string className) GetKey(string className, Guid machineName) => (machineName, className);

	public RecipesLoggingEventManager Log { get; }

	/// <summary>
	/// Falls back to the recipe definition's initial description until stored data or a save sets
	/// the field.
	/// </summary>
	public string Description => description ?? recipe.InitialRecipeDescription;

	public string LastSavedByUser { get; private set; }

	public DateTimeOffset LastSaved { get; private set; }

	public string ClassName => recipe.Name;

	public string LastSavedFromMachine { get; private set; }

	/// <summary>
	/// Same fallback as Description, using the definition's initial recipe name.
	/// </summary>
	public string LastFileName => lastFileName ?? recipe.InitialRecipeName;

	internal Guid CurrentOwnerMachine { get; }

	public bool HasChangesForPLC { get; internal set; }

	public bool HasChangesForFile { get; internal set; }

	DateTimeOffset LastUpdate { get; set; }

	string LastUpdateByUser { get; set; }

	string LastUpdateFromMachine { get; set; }

	internal ValueCollection Values { get; private set; }

	internal ChangeCollection Changes { get; private set; }

	internal NoteCollection Notes { get; private set; }

	/// <summary>
	/// Returns only the raw value and ignores the member's ErrorCode, unlike GetValue.
	/// </summary>
	internal bool TryGetValue(string variableName, out object value)
	{
		if (!Values.TryGetValue(variableName, out var memberValue))
		{
			value = null;
			return false;
		}

		value = memberValue.Value;
		return true;
	}

	/// <summary>
	/// An unknown variable name is reported as OldValueForMember with success false, not as an
	/// exception.
	/// </summary>
	internal (RemRecipeValue result, bool success) GetValue(string variableName)
	{
		if (Values.TryGetValue(variableName, out var memberValue))
			return (new RemRecipeValue { VariableName = variableName, Value = memberValue.Value, ErrorCode = memberValue.ErrorCode }, true);

		return (new RemRecipeValue { VariableName = variableName, ErrorCode = RemRecipeMemberErrorCode.OldValueForMember }, false);
	}

	/// <summary>
	/// A new buffer starts with both change flags true, so it counts as unsaved and not yet written
	/// to the PLC until a caller clears them.
	/// </summary>
	private RecipeData(Recipe recipe, Guid dataOwner, RecipesLoggingEventManager logger)
	{
		Log = logger;
		this.recipe = recipe;
		CurrentOwnerMachine = dataOwner;

		HasChangesForFile = true;
		HasChangesForPLC = true;
		Notes = new NoteCollection();
		Values = new ValueCollection();
		Changes = new ChangeCollection();
	}

	/// <summary>
	/// Builds a buffer from stored data and reports one result per variable plus one per stored
	/// value that no longer matches a member. Throws through Guard when the stored data or its
	/// RecipeInfo is null.
	/// </summary>
	internal static RecipeData Create(Recipe recipeClass, Guid dataOwner, RecipesLoggingEventManager logger, IVariableServer variableServer, IStoredRecipeData storedRecipeData, out RemRecipeMemberResult[] recipeValues)
	{
		var buffer = new RecipeData(recipeClass, dataOwner, logger);
		Guard.ThrowIfReferenceNull("recipeInfo", storedRecipeData?.RecipeInfo);
		buffer.description = storedRecipeData.RecipeInfo.Description;
		buffer.lastFileName = storedRecipeData.RecipeInfo.Name;
		buffer.LastSavedByUser = storedRecipeData.RecipeInfo.LastSavedByUser;
		buffer.LastSavedFromMachine = storedRecipeData.RecipeInfo.LastSavedFromMachine;
		buffer.LastSaved = storedRecipeData.RecipeInfo.LastSaved;
		// Freshly loaded values match the file but still have to be written to the PLC.
		buffer.HasChangesForFile = false;
		buffer.HasChangesForPLC = true;

		var recipeItems = recipeClass.Items.Where(itm => itm.Enabled).ToArray();
		// When sub-recipes are kept in separate files, their file-name variables come after the
		// enabled items, so their infos sit at the end of the array.
		var itemNames = !recipeClass.IncludeSubRecipesInFile && recipeClass.SubRecipes != null
			 ? new[]
				{
					recipeItems.Select(ri => ri.Name),
					recipeClass.SubRecipes
						.Where(sr => sr.Enabled && !string.IsNullOrEmpty(sr.RecipeFileNameVariableFullName))
						.Select(sr => sr.RecipeFileNameVariableFullName)
				}.SelectMany(i => i).ToArray()
			 : recipeItems.Select(ri => ri.Name).ToArray();
		var variableInfos = variableServer.GetFullVariableInfos(itemNames);

		// Dictionary.Add throws if the stored data holds two values with the same variable name.
		var valueLookup = new Dictionary<string, IRecipeValue>(storedRecipeData.Values.Count());
		foreach (var recipeValue in storedRecipeData.Values)
		{
			valueLookup.Add(recipeValue.VariableName, recipeValue);
		}

		var results = new List<RemRecipeMemberResult>(variableInfos.Length);

		for (int i = 0; i < variableInfos.Length; i++)
		{
			// Infos are matched to items by position. Example: 3 enabled items and 2 sub-recipe
			// variables give 5 infos; indices 3 and 4 get a null RecipeItem, so their name comes
			// from the variable info.
			var memberValues = new MemberValue(variableInfos[i], i >= recipeItems.Length ? null : recipeItems[i]);

			if (!valueLookup.TryGetValue(memberValues.VariableName, out var recipeValue))
			{
				// A member with no stored value takes the default chosen by the default error
				// config for NoMember.
				memberValues.SetError(RemRecipeMemberErrorCode.NoMember, null);
			}

			// Removing each matched name leaves in valueLookup only the stored values with no
			// current member, which are reported below.
			valueLookup.Remove(memberValues.VariableName);
			// A variable that does not exist is reported but never added to Values, so later
			// lookups treat it as unknown.
			if (!memberValues.IsValidVariable)
			{
				RecipeSystemTraceSource.TraceSource.TraceError(RecipeSystemTraceGroups.Initialization,
					$"Recipe member variable '{memberValues.VariableName}' of recipe definition '{recipeClass.Name}' does not exist.");
				results.Add(new RemRecipeMemberResult { VariableName = memberValues.VariableName, ErrorCode = RemRecipeMemberErrorCode.VariableDoesNotExist });
				continue;
			}

			if (recipeValue is object)
			{
				if (recipeValue.ErrorCode != RemRecipeMemberErrorCode.Succeeded)
				{
					// A stored error is carried over, and the member's value becomes the default
					// for that error code.
					memberValues.SetError(recipeValue.ErrorCode, null);
				}
				else if (!memberValues.TrySetValue(recipeValue.Value))
				{
					// When the stored value cannot be converted, the data-type default is used and
					// the DatatypeConversionError set by TrySetValue is kept, because resetError
					// is false.
					memberValues.SetToDefault(RemRecipeDefaultValueSource.DataType, false);
				}
			}

			buffer.Values.TryAdd(memberValues.VariableName, memberValues);
			results.Add(new RemRecipeValue
			{
				VariableName = memberValues.VariableName,
				ErrorCode = memberValues.ErrorCode,
				Value = memberValues.Value
			});

			if (memberValues.ErrorCode != RemRecipeMemberErrorCode.Succeeded)
			{
				RecipeSystemTraceSource.TraceSource.TraceError(RecipeSystemTraceGroups.Initialization,
					$"Read Recipe member variable '{memberValues.VariableName}' of recipe definition '{recipeClass.Name}' failed {memberValues.ErrorCode}.");
			}
		}

		// Leftover stored values belong to members that no longer exist; they are reported as
		// OldValueForMember and then dropped.
		if (valueLookup.Count() > 0)
		{
			foreach (var value in valueLookup.Values)
			{
				results.Add(new RemRecipeMemberResult
				{
					VariableName = value.VariableName,
					ErrorCode = RemRecipeMemberErrorCode.OldValueForMember
				});
			}
		}

		// Changes are added after Values is filled, because SetChanges skips any change whose
		// variable is not in Values.
		buffer.SetChanges(storedRecipeData.Changes);
		buffer.SetNotes(storedRecipeData.Notes);
		recipeValues = results.ToArray();
		return buffer;
	}

	/// <summary>
	/// Builds a buffer that holds only default values, taken from the given source, which defaults
	/// to the definition's initial values.
	/// </summary>
	internal static RecipeData Create(Recipe recipeClass, Guid dataOwner, RecipesLoggingEventManager logger, IVariableServer variableServer, out RemRecipeMemberResult[] recipeValues, RemRecipeDefaultValueSource defaultValueSource = RemRecipeDefaultValueSource.ClassInitValue)
	{
		var buffer = new RecipeData(recipeClass, dataOwner, logger);

		var recipeItems = recipeClass.Items.Where(itm => itm.Enabled).ToArray();
		var results = new List<RemRecipeMemberResult>(recipeItems.Length);
		// variableInfos is indexed in step with recipeItems, so the name array must keep the item
		// order.
		var variableInfos = variableServer.GetFullVariableInfos(recipeItems.Select(ri => ri.Name).ToArray());
		for (int i = 0; i < recipeItems.Length; i++)
		{
			var memberValues = new MemberValue(variableInfos[i], recipeItems[i]);
			var errorCode = memberValues.SetToDefault(defaultValueSource);
			// Unlike the stored-data overload, a missing variable is left out of the results as
			// well as out of Values and is only traced.
			if (errorCode == RemRecipeMemberErrorCode.VariableDoesNotExist)
			{
				RecipeSystemTraceSource.TraceSource.TraceError(RecipeSystemTraceGroups.Initialization,
					$"Recipe member variable '{memberValues.VariableName}' of recipe definition '{recipeClass.Name}' does not exist.");
				continue;
			}

			results.Add(new RemRecipeValue
			{
				VariableName = memberValues.VariableName,
				ErrorCode = errorCode,
				Value = memberValues.Value
			});

			buffer.Values.TryAdd(memberValues.VariableName, memberValues);
		}

		// Sub-recipe file-name variables join this buffer only when sub-recipes are stored in
		// their own files; they have no RecipeItem, so only the Variable and DataType sources can
		// give them a value.
		if (!recipeClass.IncludeSubRecipesInFile && recipeClass.SubRecipes != null)
		{
			variableInfos = variableServer.GetFullVariableInfos(recipeClass.SubRecipes.Where(sr => sr.Enabled).Select(sr => sr.RecipeFileNameVariableFullName).ToArray());
			foreach (var variableInfo in variableInfos)
			{
				var memberValues = new MemberValue(variableInfo, null);
				var errorCode = memberValues.SetToDefault(defaultValueSource);
				if (errorCode == RemRecipeMemberErrorCode.VariableDoesNotExist)
				{
					RecipeSystemTraceSource.TraceSource.TraceError(RecipeSystemTraceGroups.Initialization,
						$"Subrecipe variable '{memberValues.VariableName}' of recipe definition '{recipeClass.Name}' does not exist.");
					continue;
				}

				results.Add(new RemRecipeValue
				{
					VariableName = memberValues.VariableName,
					ErrorCode = errorCode,
					Value = memberValues.Value
				});

				buffer.Values.TryAdd(memberValues.VariableName, memberValues);
			}
		}

		recipeValues = results.ToArray();
		return buffer;
	}

	/// <summary>
	/// Returns a detached snapshot; later changes to this buffer do not show up in it.
	/// </summary>
	public IBufferInfo GetBufferInfo()
{
		return new BufferInfo
		{
			Name = LastFileName,
			ClassName = ClassName,
			Description = Description,
			LastSavedByUser = LastSavedByUser,
			LastSavedFromMachine = LastSavedFromMachine,
			LastSaved = LastSaved,
			HasChangesForPLC = HasChangesForPLC,
			HasChangesForFile = HasChangesForFile,
			LastUpdate = LastUpdate,
			LastUpdateByUser = LastUpdateByUser,
			LastUpdateFromMachine = LastUpdateFromMachine
		};
	}

	/// <summary>
	/// Resets every member to the default from the given source and returns one result per member.
	/// </summary>
	internal RemRecipeValue[] SetToDefaults(ExecutingUserInfo executingUserInfo, RemRecipeDefaultValueSource defaultValueSource)
	{
		// Change entries are collected only when the recipe tree has change tracking on; otherwise
		// CheckForChanges gets null and records nothing.
		var changes = SaveRecipeValueChanges ? new Collection<Change>() : null;

		var hasChanges = false;
		// ToArray below runs this lambda for every member right away, so hasChanges and changes
		// are complete before the flags are checked.
		var result = Values.Values.Select(v =>
		{
			if (!v.IsValidVariable)
			{
				return new RemRecipeValue
				{
					ErrorCode = RemRecipeMemberErrorCode.VariableDoesNotExist,
					VariableName = v.VariableName,
					Value = v.Value
				};
			}

			var defvalue = v.GetDefaultValue(defaultValueSource);

			// Each differing value is logged under the recipe's logging category with the
			// executing user and machine.
			var (changed, setValue) = v.CheckForChanges(executingUserInfo, defvalue, changes, (varName, pv, nv) => Log.Invoke(recipe.LoggingCategoryName, manager => manager.RecipeValueChanged(executingUserInfo.MachineName, executingUserInfo.UserName, ClassName, v.VariableName, pv, nv)));
			if (!hasChanges && changed)
			{
				hasChanges = true;
			}

			return new RemRecipeValue
			{
				ErrorCode = v.TrySetValue(setValue) ? RemRecipeMemberErrorCode.Succeeded : RemRecipeMemberErrorCode.DatatypeConversionError,
				VariableName = v.VariableName,
				Value = v.Value
			};
		}).ToArray();

		// The flags and update metadata change only when at least one member really changed; an
		// all-equal reset leaves them as they were.
		if (hasChanges)
		{
			HasChangesForFile = true;
			HasChangesForPLC = true;
			LastUpdate = FastDateTimeOffset.Now;
			LastUpdateByUser = executingUserInfo.UserName;
			LastUpdateFromMachine = executingUserInfo.MachineName;

			if (changes != null)
			{
				foreach (var change in changes)
				{
					Changes.Add(change);
				}
			}
		}

		return result;
	}

	/// <summary>
	/// Both flags are overwritten, not merged, so a call that leaves out the flags clears them.
	/// </summary>
	public void UpdateBufferInfo(ExecutingUserInfo executingUserInfo, bool hasChangesForFile = false, bool hasChangesForPLC = false)
	{
		HasChangesForFile = hasChangesForFile;
		HasChangesForPLC = hasChangesForPLC;
		LastUpdate = FastDateTimeOffset.Now;
		LastUpdateByUser = executingUserInfo.UserName;
		LastUpdateFromMachine = executingUserInfo.MachineName;
	}

	/// <summary>
	/// Applies one value and sets the change flags by source. Returns OldValueForMember and a null
	/// value when the variable is not in this buffer.
	/// </summary>
	internal (RemRecipeMemberErrorCode result, object setValue) SetNewValue(ExecutingUserInfo executingUserInfo, string variableName, object newValue, RecipeValueChangeSource source)
	{
		if (!Values.TryGetValue(variableName, out var memberValues))
		{
			return (RemRecipeMemberErrorCode.OldValueForMember, null);
		}

		RecipeSystemTraceSource.TraceSource.TraceVerbose(RecipeSystemTraceGroups.ValueChange, $"SetNewValue '{variableName}', {newValue}, {source}");

		var changes = SaveRecipeValueChanges ? new Collection<Change>() : default;
		var (changed, setValue) = memberValues.CheckForChanges(executingUserInfo, newValue, changes, (varName, pv, nv) => Log.Invoke(recipe.LoggingCategoryName, manager => manager.RecipeValueChanged(executingUserInfo.MachineName, executingUserInfo.UserName, ClassName, variableName, pv, nv)));

		//hascanges only change if necessary
		switch (source)
		{
			case RecipeValueChangeSource.Application: // from application changes => changes the datastore
				if (!HasChangesForFile)
				{
					HasChangesForFile = changed;
				}

				if (!HasChangesForPLC)
				{
					HasChangesForPLC = changed;
				}

				break;

			case RecipeValueChangeSource.File: // from fille loading or filechanges can only trigger for plc 
				if (!HasChangesForPLC)
				{
					HasChangesForPLC = changed;
				}

				break;

			case RecipeValueChangeSource.Process: // from process changes => the plc already holds the value
				if (!HasChangesForFile)
				{
					HasChangesForFile = changed;
				}

				HasChangesForPLC = false;

				break;

		}
		RecipeSystemTraceSource.TraceSource.TraceVerbose(RecipeSystemTraceGroups.ValueChange, "SetNewValue has changes for plc:{0} and file:{1}", HasChangesForPLC, HasChangesForFile);

		if (changes != null)
		{
			foreach (var change in changes)
			{
				Changes.Add(change);
			}
		}

		// TrySetValue runs after the flags are updated; on a failed conversion the result is the
		// member's error code, and the returned value is whatever Value now holds.
		var result = memberValues.TrySetValue(setValue) ? RemRecipeMemberErrorCode.Succeeded : memberValues.ErrorCode;
		return (result, memberValues.Value);
	}

	/// <summary>
	/// A lazy iterator: nothing is applied until the caller enumerates the result, and each tuple
	/// is applied as it is reached.
	/// </summary>
	public IEnumerable<RemRecipeMemberResult> SetValuesFromProcess(ExecutingUserInfo executingUserInfo, IEnumerable<(string variableName, VariableValue value)> nameValueTuples)
	{
		foreach (var (variableName, variableInfo) in nameValueTuples)
		{
			// Bad-quality values are not applied; a known member takes the CommunicationError
			// default from a default error config, while an unknown name is reported as
			// OldValueForMember.
			if (variableInfo.Quality.IsBad)
			{
				if (Values.TryGetValue(variableName, out var memberValues))
				{
					memberValues.SetError(RemRecipeMemberErrorCode.CommunicationError, null);
					RecipeSystemTraceSource.TraceSource.WriteLine(DebugTraceLevel.Error, RecipeSystemTraceGroups.Errors,
									$"Error occurred while getting recipe value '{variableName}' from variable server: {variableInfo.Quality}");
					yield return new RemRecipeValue
					{
						VariableName = memberValues.VariableName,
						Value = memberValues.Value,
						ErrorCode = memberValues.ErrorCode
					};
					continue;
				}
				yield return new RemRecipeMemberResult { VariableName = variableName, ErrorCode = RemRecipeMemberErrorCode.OldValueForMember };
				continue;
			}

			// The Process source marks the file as changed if the value differs and clears the PLC
			// flag.
			var (errorCode, setValue) = SetNewValue(executingUserInfo, variableName, variableInfo.Value, RecipeValueChangeSource.Process);
			if (errorCode != RemRecipeMemberErrorCode.Succeeded)
			{
				RecipeSystemTraceSource.TraceSource.WriteLine(DebugTraceLevel.Error, RecipeSystemTraceGroups.Errors,
								$"Error occurred while setting value '{variableName}' from variable server to buffer: {errorCode}");
			}
			yield return new RemRecipeValue
			{
				VariableName = variableName,
				Value = setValue,
				ErrorCode = errorCode
			};
		}
	}

	/// <summary>
	/// Every value is tagged with the Application change source; OnValueChangedAsync ignores
	/// callbacks with that source.
	/// </summary>
	internal IEnumerable<RemValueWithFullName> GetVariableValues()
	{
		return Values.Values.Select(item => new RemValueWithFullName
		{
			VariableFullName = item.VariableName,
			Value = item.Value,
			ChangeSource = RemChangeSources.Application,
		});
	}

	/// <summary>
	/// Updates the save metadata and clears HasChangesForFile before the snapshot is built, so the
	/// info created from this instance reflects the new save; HasChangesForPLC is left as it is.
	/// </summary>
	internal StorableRecipeData CreateStorableRecipeData(ExecutingUserInfo userInfo, (string ClassName, string Name, string Description) recipe)
	{
		this.description = recipe.Description;
		LastSaved = FastDateTimeOffset.Now;
		LastSavedByUser = userInfo.UserName;
		LastSavedFromMachine = userInfo.MachineName;
		this.lastFileName = recipe.Name;
		HasChangesForFile = false;

		return new StorableRecipeData
		{
			RecipeInfo = new StorableRecipeInfo(this),
			Values = Values.Values.Select(v => new StorableRecipeValue(v)).ToArray(),
			Notes = Notes.Select(n => new StorableRecipeNote(n)).ToArray(),
			Changes = Changes.IsNotNullOrEmpty() ? Changes.Select(c => new StorableRecipeChange(c)).ToArray() : Array.Empty<StorableRecipeChange>(),
		};
	}

	/// <summary>
	/// Changes for variables that are not in Values are dropped; values that cannot be converted to
	/// the member's type become null.
	/// </summary>
	internal void SetChanges(IEnumerable<IRecipeChange> changes)
	{
		foreach (var change in changes)
		{
			if (Values.TryGetValue(change.VariableName, out var memberValue))
			{
				Changes.Add(Change.CopyFrom(change, memberValue));
			}
		}
	}

	internal void SetNotes(IEnumerable<IRecipeNote> notes)
	{
		foreach (var item in notes)
		{
			Notes.Add(Note.CopyFrom(item));
		}
	}

	/// <summary>
	/// Locks this buffer and then the parent's lock inside AddSubRecipe, so the child lock is
	/// always taken before the parent's.
	/// </summary>
	public void AttachTo(RecipeData parentRecipe)
	{
		lock (subRecipeLock)
		{
			parent = parentRecipe;
			parent.AddSubRecipe(this);
		}
	}

	private void AddSubRecipe(RecipeData subRecipeData)
	{
		lock (subRecipeLock)
		{
			if (subRecipes == null)
			{
				subRecipes = new List<RecipeData>();
			}
			subRecipes.Add(subRecipeData);
		}
	}

	/// <summary>
	/// Walks the sub-recipe tree depth first, yielding each child before that child's own children.
	/// Example: A with children B and C, where B has child D, gives B, D, C.
	/// </summary>
	public IEnumerable<RecipeData> GetSubRecipesData()
	{
		lock (subRecipeLock)
		{
			if (!subRecipes.IsNotNullOrEmpty())
			{
				yield break;
			}

			foreach (var recipeData in subRecipes)
			{
				yield return recipeData;
				foreach (var item in recipeData.GetSubRecipesData())
				{
					yield return item;
				}
			}
		}
	}

	private readonly object subRecipeLock = new object();

	/// <summary>
	/// Ignores handles that are not connected, changes tagged with the Application source, and any
	/// call made before a server is attached; everything else goes to the server as a process
	/// change.
	/// </summary>
	public async Task OnValueChangedAsync(RemVariableValueChange valueChange, object previousValue)
	{
		if (!variableConnections.TryGetValue(valueChange.VariableHandle, out var variableName))
		{
			return;
		}

		if (valueChange.ChangeSource == RemChangeSources.Application)
		{
			RecipeSystemTraceSource.TraceSource.TraceVerbose(RecipeSystemTraceGroups.ValueChange, $"Skip value change '{variableName}', {valueChange.ChangeSource}, {valueChange.ErrorCode}, {valueChange.Value} ");
			return;
		}

		if (server == null)
		{
			return;
		}

		await server.RecipeValueFromProcessChanged(this, recipe, (variableName, valueChange.Value)).ConfigureAwait(false);
	}

	/// <summary>
	/// A sub-recipe always follows the setting of its parent chain, so only the root recipe's
	/// setting has any effect.
	/// </summary>
	public bool SaveRecipeValuesOnChange => parent?.SaveRecipeValuesOnChange ?? recipe.SaveRecipeValuesOnChange;

	public bool SaveRecipeValueChanges => parent?.SaveRecipeValueChanges ?? recipe.SaveRecipeValueChanges;

	/// <summary>
	/// Registers every enabled item name for value callbacks and then attaches all sub-recipe
	/// buffers at the same time with the same server and manager.
	/// </summary>
	public async Task AttachToVariablesAsync(RecipeServer svr, IVariableConnectionManager variableConnectionManager)
	{
		server = svr;

		var allEnabledItemNames = recipe.GetAllEnabledItemNames().ToArray();
		var theseVariableConnections = await variableConnectionManager.AddConnectionsAsync(allEnabledItemNames, this).ConfigureAwait(false);
		// Handles are paired with names by position; ToDictionary throws if the manager returns
		// the same handle twice.
		variableConnections = theseVariableConnections.Zip(allEnabledItemNames, (id, name) => (id, name)).ToDictionary(tuple => tuple.id, tuple => tuple.name);

		if (subRecipes is not null)
		{
			await TaskEx.WhenAll(subRecipes.Select(recipeData => recipeData.AttachToVariablesAsync(svr, variableConnectionManager))).ConfigureAwait(false);
		}
	}

	public Recipe GetRootRecipe()
	{
		// Walks up the parent chain and returns the definition of the top buffer.
		return parent?.GetRootRecipe() ?? recipe;
	}


	#region EmbeddedClassForDataStore

	/// <summary>
	/// Plain snapshot type filled by GetBufferInfo.
	/// </summary>
	internal class BufferInfo : IBufferInfo, IRecipeInfo
	{
		public string ClassName { get; internal set; }
		public string Name { get; internal set; }
		public string Description { get; internal set; }
		public string LastSavedByUser { get; internal set; }
		public string LastSavedFromMachine { get; internal set; }
		public DateTimeOffset LastSaved { get; internal set; }
		public bool HasChangesForPLC { get; internal set; }
		public bool HasChangesForFile { get; internal set; }
		public DateTimeOffset LastUpdate { get; internal set; }
		public string LastUpdateByUser { get; internal set; }
		public string LastUpdateFromMachine { get; internal set; }
	}


	/// <summary>
	/// A recipe note; Id may be null until NoteCollection assigns one.
	/// </summary>
	internal class Note : IRecipeNote
	{
		public int? Id { get; set; }

		public DateTimeOffset Timestamp { get; set; }

		public string Text { get; set; }

		public string User { get; set; }

		public string Machine { get; set; }

		internal static Note CopyFrom(IRecipeNote item)
		{
			return new Note
			{
				Id = item.Id,
				Timestamp = item.Timestamp,
				Machine = item.Machine,
				Text = item.Text,
				User = item.User,
			};
		}
	}

	/// <summary>
	/// One recorded value change; Indices is set only for single array elements.
	/// </summary>
	internal class Change : IRecipeChange
	{
		public DateTimeOffset Timestamp { get; set; }

		public string VariableName { get; set; }

		public string User { get; set; }

		public string Machine { get; set; }

		public object PreviousValue { get; set; }

		public object NewValue { get; set; }

		public int[] Indices { get; set; }

		/// <summary>
		/// Converts the stored values to the member's definition type, using null where conversion
		/// fails.
		/// </summary>
		internal static Change CopyFrom(IRecipeChange change, MemberValue memberValue)
		{
			return new Change
			{
				Timestamp = change.Timestamp,
				VariableName = change.VariableName,
				User = change.User,
				Machine = change.Machine,
				Indices = change.Indices,
				NewValue = memberValue.DefinitionValueType.TryChangeType(change.NewValue, out var setValue) ? setValue : null,
				PreviousValue = memberValue.DefinitionValueType.TryChangeType(change.PreviousValue, out var previousValue) ? previousValue : null,
			};
		}

		/// <summary>
		/// Copies only the time, variable, user and machine; values and indices are left out.
		/// </summary>
		internal static Change CopyFrom(Change change)
		{
			return new Change
			{
				Timestamp = change.Timestamp,
				VariableName = change.VariableName,
				User = change.User,
				Machine = change.Machine,
			};
		}
	}

	/// <summary>
	/// Pairs a variable's server info with its optional RecipeItem and holds the current value and
	/// error code.
	/// </summary>
	internal class MemberValue : IRecipeValue
	{
		private readonly RemVariableInfo variableInfo;
		private readonly RecipeItem recipeItem;

		public MemberValue(RemVariableInfo variableInfo, RecipeItem recipeItem)
		{
			this.variableInfo = variableInfo;
			this.recipeItem = recipeItem;
		}

		/// <summary>
		/// The RecipeItem name takes priority; members without an item use the variable's full
		/// name.
		/// </summary>
		public string VariableName => recipeItem?.Name ?? variableInfo?.VariableFullName;

		public Type DefinitionValueType
		{
			get
			{
				if (!IsValidVariable)
				{
					return null;
				}

				if (!variableInfo.IsArray)
				{
					return variableInfo.DataType.ToClrType();
				}

				// Array variables map to an array type whose rank equals the number of field
				// sizes. Example: two field sizes turn an int type into int[,].
				return variableInfo.DataType.ToClrType().MakeArrayType(variableInfo.FieldSizes.Length);
			}
		}

		public object Value { get; private set; }

		public RemRecipeMemberErrorCode ErrorCode { get; private set; }

		/// <summary>
		/// A variable counts as existing only if it has a non-zero handle; a missing info also
		/// counts as invalid.
		/// </summary>
		internal bool IsValidVariable => (variableInfo?.VariableHandle ?? 0) != 0;

		/// <summary>
		/// Sets the error and replaces the value with the default that the config chooses for that
		/// error; a null config is replaced with a default-built one. Succeeded changes nothing,
		/// and any other code falls back to the data-type default.
		/// </summary>
		public object SetError(RemRecipeMemberErrorCode errorCode, RecipeMemberErrorConfig mode)
		{
			mode ??= new RecipeMemberErrorConfig();

			var source = RemRecipeDefaultValueSource.DataType;
			switch (errorCode)
			{
				case RemRecipeMemberErrorCode.Succeeded:
					return Value;
				case RemRecipeMemberErrorCode.NoMember:
					source = (RemRecipeDefaultValueSource)mode.NoValueForMember;
					break;
				case RemRecipeMemberErrorCode.DatatypeConversionError:
					source = (RemRecipeDefaultValueSource)mode.DataTypeConversionError;
					break;
				case RemRecipeMemberErrorCode.CommunicationError:
					source = (RemRecipeDefaultValueSource)mode.CommunicationError;
					break;
			}

			ErrorCode = errorCode;
			// resetError is false so that the error code just set stays in place.
			SetToDefault(source, false);
			return Value;
		}

		public RemRecipeMemberErrorCode SetToDefault(RemRecipeDefaultValueSource defaultValueSource, bool resetError = true)
		{
			if (!IsValidVariable)
			{
				return RemRecipeMemberErrorCode.VariableDoesNotExist;
			}

			var value = GetDefaultValue(defaultValueSource);

			RecipeSystemTraceSource.TraceSource.TraceVerbose(RecipeSystemTraceGroups.ValueChange, $"SetToDefault '{VariableName}', {(value is Array array ? array.ArrayToString() : value)}, default value source: {defaultValueSource}");
			if (resetError)
			{
				ErrorCode = RemRecipeMemberErrorCode.Succeeded;
			}

			this.Value = value;
			return ErrorCode;
		}

		/// <summary>
		/// Picks a default by source: the variable's own default, or the RecipeItem's default,
		/// parsed by the data type when it is a string. Other sources, and any null or
		/// unconvertible value, fall through to the data type's default.
		/// </summary>
		internal object GetDefaultValue(RemRecipeDefaultValueSource defaultValueSource)
		{
			var defaultValue = defaultValueSource switch
			{
				RemRecipeDefaultValueSource.Variable => this.variableInfo.DefaultValue,
				RemRecipeDefaultValueSource.ClassInitValue => this.recipeItem?.DefaultValue is string strVal
					? this.variableInfo.DataType.TryParseValue(strVal, out var value) ? value : null
					: this.recipeItem?.DefaultValue,
				_ => null
			};

			if (defaultValue != null)
			{
				if (DefinitionValueType.IsArray)
				{
					// A scalar default for an array member is expanded into a full array using the
					// variable's field sizes and offsets.
					if (!defaultValue.GetType().IsArray)
					{
						return variableInfo.DataType.GetInitializedArrayObject(defaultValue, variableInfo.FieldSizes, variableInfo.FieldOffsets)?.Array;
					}

					return defaultValue;
				}
				else if (DefinitionValueType.TryChangeType(defaultValue, out var setValue))
				{
					return setValue;
				}
			}

			if (!variableInfo.IsArray)
			{
				return variableInfo.DataType.GetDefaultObject();
			}

			return variableInfo.DataType.GetDefaultArrayObject(variableInfo.FieldSizes, variableInfo.FieldOffsets)?.Array;
		}

		/// <summary>
		/// An array member accepts any array without converting its elements, while a scalar member
		/// needs a successful TryChangeType. On failure Value stays as it was and ErrorCode becomes
		/// DatatypeConversionError, whatever resetError is.
		/// </summary>
		public bool TrySetValue(object recValueValue, bool resetError = true)
		{
			if (DefinitionValueType.IsArray)
			{
				if (recValueValue?.GetType().IsArray is true)
				{
					if (resetError)
					{
						ErrorCode = RemRecipeMemberErrorCode.Succeeded;
					}

					Value = recValueValue;
					RecipeSystemTraceSource.TraceSource.TraceVerbose(RecipeSystemTraceGroups.ValueChange, $"TrySetValue '{VariableName}' value:{Value} ({ErrorCode}).");
					return true;
				}
			}
			else if (DefinitionValueType.TryChangeType(recValueValue, out var setValue))
			{
				if (resetError)
				{
					ErrorCode = RemRecipeMemberErrorCode.Succeeded;
				}

				Value = setValue;
				RecipeSystemTraceSource.TraceSource.TraceVerbose(RecipeSystemTraceGroups.ValueChange, "TrySetValue '{0}' value:{1} ({2}).", VariableName, Value, ErrorCode);
				return true;
			}

			ErrorCode = RemRecipeMemberErrorCode.DatatypeConversionError;
			RecipeSystemTraceSource.TraceSource.TraceVerbose(RecipeSystemTraceGroups.ValueChange, "TrySetValue '{0}' failed with value {1} ({2}), current value:{3}.", VariableName, recValueValue, ErrorCode, Value);
			return false;
		}

		/// <summary>
		/// Compares a new value with the current one without storing it; the caller applies the
		/// returned value. Returns changed false with the current value when the new value is null.
		/// </summary>
		public (bool changed, object setValue) CheckForChanges(ExecutingUserInfo executingUserInfo, object newValue, ICollection<Change> changes, Action<string, object, object> logRecipeValueChanged)
		{
			var previousValue = Value;
			if (newValue == null)
			{
				RecipeSystemTraceSource.TraceSource.TraceInformation(RecipeSystemTraceGroups.ValueChange, $"Value of '{VariableName}' is <null>. Skipped changes set by {executingUserInfo.MachineName} ({executingUserInfo.UserName}).");
				return (false, previousValue);
			}

			// A null current value is replaced by the data-type default first, keeping the current
			// error, so there is something to compare against.
			if (previousValue == null)
			{
				// restore current value for array items if current value is null
				SetToDefault(RemRecipeDefaultValueSource.DataType, false);
				previousValue = Value;
			}

			var valueType = previousValue?.GetType() ?? DefinitionValueType;
			if (valueType.IsArray)
			{
				if (newValue.GetType().IsArray)
				{
					// Arrays are compared element by element, so changes are recorded per element
					// rather than for the whole array.
					var (changed, array) = this.AdjustArrayChanges(executingUserInfo, (Array)previousValue, (Array)newValue, changes, logRecipeValueChanged);
					return (changed, (object)array);
				}

				RecipeSystemTraceSource.TraceSource.TraceError(RecipeSystemTraceGroups.ValueChange, $"Failed to set value {newValue} of '{VariableName}' target is array. Skipped changes set by {executingUserInfo.MachineName} ({executingUserInfo.UserName}).");

				// A scalar sent to an array member is rejected without any change.
				return (false, previousValue);
			}
			else
			{
				if (valueType != newValue.GetType())
				{
					// A value that cannot be converted becomes null before the comparison.
					newValue = valueType.TryChangeType(newValue, out var convertedValue) ? convertedValue : null;
				}

				if (previousValue.ValuesAreEqual(newValue))
				{
					RecipeSystemTraceSource.TraceSource.TraceVerbose(RecipeSystemTraceGroups.ValueChange, $"Skip value change '{VariableName}', values are equal {Value} == {newValue}, Type: {valueType}");
					return (false, newValue);
				}

				changes?.Add(new Change
				{
					Timestamp = DateTimeOffset.Now,
					VariableName = VariableName,
					User = executingUserInfo.UserName,
					Machine = executingUserInfo.MachineName,
					NewValue = newValue,
					PreviousValue = previousValue,
				});

				logRecipeValueChanged?.Invoke(VariableName, previousValue, newValue);

				return (true, newValue);
			}
		}

		/// <summary>
		/// Works on a deep clone, so the previous array is never changed. Only indices valid in
		/// both arrays are compared. Example: previous [1,2,3] and new [1,5] give [1,5,3] with one
		/// Change at index 1.
		/// </summary>
		private (bool changed, Array array) AdjustArrayChanges(ExecutingUserInfo executingUserInfo, Array previousArray, Array newArray, ICollection<Change> changes, Action<string, object, object> logRecipeValueChanged)
		{
			var changed = false;
			var resultArray = previousArray.DeepArrayClone();
			previousArray.ForLoop(indices =>
			{
				if (newArray.IsValidIndex(indices))
				{
					var previousValue = previousArray.GetValue(indices);
					var valueType = previousValue.GetType();
					var newValue = newArray.GetValue(indices);
					if (valueType != newValue.GetType())
					{
						newValue = valueType.TryChangeType(newValue, out var convertedValue) ? convertedValue : null;
					}

					if (!previousValue.ValuesAreEqual(newValue))
					{
						changed = true;
						resultArray.SetValue(newValue, indices);

						changes?.Add(new Change
						{
							Timestamp = DateTimeOffset.Now,
							VariableName = VariableName,
							User = executingUserInfo.UserName,
							Machine = executingUserInfo.MachineName,
							Indices = indices,
							NewValue = newValue,
							PreviousValue = previousValue,
						});

						// The log name is the variable name followed by the element's indices.
						logRecipeValueChanged?.Invoke(VariableName + indices.IndexesToString(), previousValue, newValue);
					}
				}
			});

			return (changed, resultArray);
		}
	}

	/// <summary>
	/// Keeps note ids tied to positions while no inserted note has brought its own Id.
	/// </summary>
	internal class NoteCollection : Collection<Note>
{
		private bool setIndexNotes = true;

		protected override void ClearItems()
		{
			base.ClearItems();
		}

		/// <summary>
		/// Ids from stored notes are kept whenever a note has one: the first note
		/// with an Id turns index numbering off for good, while notes without an Id get an id
		/// derived from their insertion index.
		/// </summary>
		protected override void InsertItem(int index, Note item)
		{
			if (item.Id.HasValue)
			{
				setIndexNotes = false;
			}
			else
			{
				item.Id = (int)index.IndexToId();
			}
			base.InsertItem(index, item);
		}

		/// <summary>
		/// While index numbering is on, the removed note's Id is cleared; the remaining notes keep
		/// their ids.
		/// </summary>
		protected override void RemoveItem(int index)
		{
			if (setIndexNotes)
			{
				this[index].Id = default;
			}
			base.RemoveItem(index);
		}

		/// <summary>
		/// While index numbering is on, the replaced note's Id is cleared and the new note takes
		/// the id derived from that index.
		/// </summary>
		protected override void SetItem(int index, Note item)
		{
			if (setIndexNotes)
			{
				this[index].Id = default;
				item.Id = (int)index.IndexToId();
			}
			base.SetItem(index, item);
		}
	}

	internal class ChangeCollection : Collection<Change>
{
	}

	/// <summary>
	/// Concurrent so that lookups and TryAdd calls can run from several threads at once.
	/// </summary>
	internal class ValueCollection : ConcurrentDictionary<string, MemberValue>
{
	}

	#endregion
}
}
