/*
 * Serves recipe value operations and user, group and right management for remote clients. Each
 * request runs against the caller's communicator through the InvokeInCommunicator family of
 * helpers. Recipe hierarchies come from the shared recipes dictionary and are flattened
 * recursively. After each process or file action, the other connected clients get a
 * RecipeCallback. User methods decrypt incoming passwords with CryptoHelper before the
 * communicator sees them, and raise user, group or right modified events for the outcomes they
 * treat as changes.
 */
namespace RaldeRen.Runtime
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Linq;
	using System.Management;
	using System.Runtime.Remoting.Contexts;
	using System.Threading.Tasks;
	using RaldeRen.Communication.NetCommand;
	using RaldeRen.Diagnostics;
    using RaldeRen.ProjectFileModel;
	using RaldeRen.ProjectFileModel.Internals;
	using RaldeRen.ProjectServerExtension.Runtime;
	using RaldeRen.RemoteService;
	using RaldeRen.Runtime.Mdb;
    using RaldeRen.Runtime.Language;
	using RaldeRen.Runtime.Security;
	using RaldeRen.RuntimeManagement;

	public partial class ServerAdapter : RaldeRen.ProjectServerExtension.Runtime.IExtendedAlarmHandling, IExtensionsTest, IServerAdapterDebugTrace, IMdbServerAdapter,
		IServerAdapter, IProjectAdapter, IStorageHandlerManagerAdapter, IVariablesAdapter, ILanguageAdapter, IAlarmAdapter, ITrendAdapter, IRecipeAdapter,
		IUserManagementAdapter, ILoggingAdapter, IAdapterProjectDataBase, IRuntimeControlExecution, IOwnerChannelCallback, IDisposable
	{
		/// <summary>
		/// Loads recipe members from the server project's ".vw7" file in serverProjectDirectory,
		/// then has the communicator apply default values to the root and, when recursive, to every
		/// flattened sub-recipe.
		/// </summary>
		public Task<RemRecipeActionAsyncResult> SetDefaultValuesAsync(RemClientInformation clientInfo, string className, RemRecipeDefaultValueSource defaultValueSource, bool recursive)
		{
			return InvokeInCommunicatorAsync(clientInfo, com =>
			{
				// An unknown class returns a NoRecipeClass result at once, so nothing is loaded
				// from the project file.
				if (!recipes.TryGetValue(className, out var recExt))
				{
					return new RemRecipeActionAsyncResult { Data = new RemRecipeResultData { Class = className, Error = RemRecipeActionSuccess.NoRecipeClass, Recipe = null } };
				}

				// The loader fills recExt (and its sub-recipes) in place and is disposed before
				// the defaults are applied, so only the loaded RecipeExt objects carry the data
				// forward.
				using (var loader = new LoadRecipeMembersHandler(recipes, new FileInfo(Path.Combine(serverProjectDirectory, ServerProjectName + ".vw7"))))
				{
					loader.LoadRecipeMembers(recExt);

					if (recursive)
					{
						// Sub-recipe members must be loaded here because the flattened sub-recipes
						// below are defaulted from these same objects.
						loader.LoadSubRecipeMembers(recExt);
					}
				}

				var result = new RemRecipeActionAsyncResult { Data = com.SetRecipeDefaultValues(recExt) };

				// This uses the unfiltered flattening, so every resolvable sub-recipe gets
				// defaults whatever its IncludeSubRecipesInFile setting; order is depth-first,
				// parent before children.
				if (recursive)
					result.SubRecipesData = GetFlatSubRecipes(recExt).Select(com.SetRecipeDefaultValues).ToArray();

				return result;
			});
		}

		/// <summary>
		/// Yields names only when the root exists and does not include sub-recipes in its file, and
		/// descends only below sub-recipes with the same setting. For A(false) with children
		/// B(true, child C) and D(false, child E), the result is B, D, E: B is listed but C is not.
		/// </summary>
		IEnumerable<String> GetFlatSubRecipeNames(string recipeClassName)
		{
			if (recipes.TryGetValue(recipeClassName, out var root))
			{
				if (!root.IncludeSubRecipesInFile)
				{
					return GetFlatSubRecipes(root, r => !r.IncludeSubRecipesInFile).Select(r => r.Name);
				}
			}
			// An unknown root, or one whose file already holds its sub-recipes, gives an empty
			// sequence rather than null.
			return Enumerable.Empty<string>();
		}

		/// <summary>
		/// Lazy depth-first pre-order walk over SubRecipes; an entry whose RecipeName is not in
		/// recipes is skipped together with everything below it. A null filter means full descent.
		/// </summary>
		IEnumerable<RecipeExt> GetFlatSubRecipes(RecipeExt rec, Func<RecipeExt, bool> includeSubRecipesWhereFunc = null)
		{
			foreach (var sub in rec.SubRecipes)
			{
				if (recipes.TryGetValue(sub.RecipeName, out RecipeExt subRecipeExt))
				{
					// A recipe is yielded before the filter is checked, so a filtered recipe still
					// appears; only its children are left out.
					yield return subRecipeExt;

					if (includeSubRecipesWhereFunc is not null)
					{
						if (!includeSubRecipesWhereFunc.Invoke(subRecipeExt))
						{
							continue;
						}
					}

					foreach (var subFlat in GetFlatSubRecipes(subRecipeExt, includeSubRecipesWhereFunc))
					{
						yield return subFlat;
					}
				}
			}
		}
		/// <summary>
		/// Same traversal and filter rule as GetFlatSubRecipes, but each resolved RecipeExt is
		/// paired with the SubRecipe entry that referenced it.
		/// </summary>
		IEnumerable<(RecipeExt recExt, SubRecipe subRec)> GetFlatSubRecipes2( RecipeExt rec,
			Func<RecipeExt, bool> includeSubRecipesWhereFunc = null)
		{
			foreach (var sub in rec.SubRecipes)
			{
				if (recipes.TryGetValue(sub.RecipeName, out RecipeExt subRecipeExt))
				{
					yield return (subRecipeExt, sub);

					if (includeSubRecipesWhereFunc is not null)
					{
						if (!includeSubRecipesWhereFunc.Invoke(subRecipeExt))
						{
							continue;
						}
					}

					foreach (var (recExt, subRec) in GetFlatSubRecipes2(subRecipeExt, includeSubRecipesWhereFunc))
					{
						yield return (recExt, subRec);
					}
				}
			}
		}

		/// <summary>
		/// Saves the current values into the class's recipe directory, then notifies every other
		/// client with SavedToFileAutomatic using the communicator's result.
		/// </summary>
		public async Task<RemRecipeActionAsyncResult> SaveValuesToFileAsync(RemClientInformation clientInfo,
			string className, string fileName, string description, bool forceReplace, bool normalized)
		{
			var response = await InvokeInCommunicator(clientInfo, com =>
			{
				var savePath = GetRecipeDirectory(className);
				return com.SaveRecipeAsync(className, savePath, fileName, description, forceReplace, normalized);
			}).ConfigureAwait(false);

			var recipeResult = response;
			// SendCallbackToOthers excludes the caller's ClientId; a communicator without a
			// registered RecipeCallback is passed over by the null-conditional call.
			communicators.SendCallbackToOthers(clientInfo.ClientId, c => c.RecipeCallback?.Invoke(ToRecipeCallbackData(recipeResult, RemRecipeChangedAction.SavedToFileAutomatic)));

			return response;
		}

		/// <summary>
		/// Sends file values to the process, passing the filtered sub-recipe names so that
		/// sub-recipes kept in separate files are sent along; the raw result is split per member
		/// before it is returned and broadcast.
		/// </summary>
		public async Task<RemRecipeActionAsyncResult> SendFileValuesToProcessAsync(RemClientInformation clientInfo,
			string className, string fileName, bool normalized)
		{
			var response = await InvokeInCommunicator(clientInfo, async (com) =>
			{
				var savePath = GetRecipeDirectory(className);
				var result = await com.SendRecipeAsync(className, GetFlatSubRecipeNames(className).ToArray(), savePath, fileName, normalized).ConfigureAwait(false);

				return SplitRecipeMemberResults(result);
			}).ConfigureAwait(false);

			var recipeResult = response;
			communicators.SendCallbackToOthers(clientInfo.ClientId, c => c.RecipeCallback?.Invoke(ToRecipeCallbackData(recipeResult, RemRecipeChangedAction.SentFromFileAutomatic)));

			return response;
		}

		/// <summary>
		/// Runs synchronously despite the Task return: each class is queried in turn through
		/// SyncInvokeInCommunicator, and the array keeps the order and length of recipeClasses.
		/// </summary>
		public Task<RemRecipeClassInfo[]> GetRecipeClassInfosAsync(RemClientInformation clientInfo, string[] recipeClasses)
		{
			return Task.FromResult(recipeClasses.Select(recipeClass =>
			{
				var lastKnowValuessForClass = SyncInvokeInCommunicator(clientInfo, (com) => com.GetLastKnownValues(recipeClass));
				return lastKnowValuessForClass;
			}).ToArray());
		}

		/// <summary>
		/// Writes the recipe and its separately stored sub-recipes to the process, then broadcasts
		/// WriteCompleteToPlc to other clients.
		/// </summary>
		public async Task<RemRecipeActionAsyncResult> WriteValuesToProcessAsync(RemClientInformation clientInfo,
			string className)
		{
			var response = await InvokeInCommunicator(clientInfo, async (com) =>
			{
				var result = await com.SetRecipeAsync(className, GetFlatSubRecipeNames(className).ToArray()).ConfigureAwait(false);

				return SplitRecipeMemberResults(result);
			}).ConfigureAwait(false);

			var recipeResult = response;
			communicators.SendCallbackToOthers(clientInfo.ClientId, c => c.RecipeCallback?.Invoke(ToRecipeCallbackData(recipeResult, RemRecipeChangedAction.WriteCompleteToPlc)));

			return response;
		}

		public async Task<RemRecipeActionAsyncResult> ReadValuesFromProcessAsync(RemClientInformation clientInfo, string className)
		{
			var response = await InvokeInCommunicator(clientInfo, async (com) =>
			{
				// Unlike the write and send paths, no sub-recipe names are passed here, only null.
				var result = await com.GetRecipeAsync(className, null).ConfigureAwait(false);

				return SplitRecipeMemberResults(result);
			}).ConfigureAwait(false);

			var recipeResult = response;
			communicators.SendCallbackToOthers(clientInfo.ClientId, c => c.RecipeCallback?.Invoke(ToRecipeCallbackData(recipeResult, RemRecipeChangedAction.ReadCompleteFromPlc)));

			return response;
		}

		#region Recipe-events
		public event EventHandler<RemRecipeLockChangedEventArgs> RecipeLockChanged;

		/// <summary>
		/// Stores the action on the caller's communicator, replacing any earlier one; this is the
		/// delegate the recipe broadcasts above invoke. Returns true once the assignment has run.
		/// </summary>
		public async Task<bool> RegisterRecipeBufferCallbackHandler(RemClientInformation clientInfo, Action<RemRecipeCallbackData[]> recipeBufferChangedAction)
		{
			await InvokeInCommunicatorAsync(clientInfo, com => com.RecipeCallback = recipeBufferChangedAction).ConfigureAwait(false);

			return true;
		}

		public async Task<bool> UnregisterRecipeBufferCallbackHandler(RemClientInformation clientInfo)
		{
			// Clearing the delegate makes the RecipeCallback?.Invoke calls skip this client.
			await InvokeInCommunicatorAsync(clientInfo, com => com.RecipeCallback = null).ConfigureAwait(false);

			return true;
		}
		#endregion

		#region Users and Rights
		/// <summary>
		/// The password arrives encrypted and is decrypted before the communicator's LogOn call.
		/// </summary>
		public Task<RemLogOnVerifySuccess> LogOnAsync(RemClientInformation clientInfo, string userName, string password, string code)
		{
			password = CryptoHelper.Decrypt(password);

			return TaskFromCommunicatorResult(clientInfo, com =>
			{
				var result = com.LogOn(userName, password, code);
				// Only the four listed outcomes skip the event; every other result fires Changed
				// with user info re-read from the communicator.
				switch (result)
				{
					case RemLogOnVerifySuccess.MethodCallFailed:
					case RemLogOnVerifySuccess.CodeNotOK:
					case RemLogOnVerifySuccess.AutoLogOutByExclusiveGroup:
					case RemLogOnVerifySuccess.AutoLogOutByInclusiveGroups:
						break;
					default:
						FireUserModifiedEvent(RemItemModifiedCause.Changed, com.GetExtUserInfo(userName));
						break;
				}

				return result;
			});
		}

		/// <summary>
		/// The user name comes back through the out parameter of LogOnWithCode; unlike LogOnAsync,
		/// no user modified event is raised.
		/// </summary>
		public Task<RemLogOnResult> LogOnWithCodeAsync(RemClientInformation clientInfo, string code, string password)
		{
			password = CryptoHelper.Decrypt(password);

			return TaskFromCommunicatorResult(clientInfo, com =>
			{
				var success = com.LogOnWithCode(code, password, out var userName);
				var result = new RemLogOnResult
				{
					UserName = userName,
					Result = success
				};

				return result;
			});
		}

		/// <summary>
		/// Uses the same event rule as LogOnAsync: the four failure outcomes stay silent and any
		/// other result fires Changed.
		/// </summary>
		public Task<RemLogOnVerifySuccess> VerifyUserAsync(RemClientInformation clientInfo, string userName, string password, string code)
		{
			password = CryptoHelper.Decrypt(password);

			return TaskFromCommunicatorResult(clientInfo, com =>
			{
				var result = com.VerifyUser(userName, password, code);
				switch (result)
				{
					case RemLogOnVerifySuccess.MethodCallFailed:
					case RemLogOnVerifySuccess.CodeNotOK:
					case RemLogOnVerifySuccess.AutoLogOutByInclusiveGroups:
					case RemLogOnVerifySuccess.AutoLogOutByExclusiveGroup:
						break;
					default:
						FireUserModifiedEvent(RemItemModifiedCause.Changed, com.GetExtUserInfo(userName));
						break;
				}

				return result;
			});
		}

		public Task<bool> LogOffAsync(RemClientInformation clientInfo, bool automaticByTime)
		{
			// automaticByTime is passed straight through; no event is raised on log-off.
			return TaskFromCommunicatorResult(clientInfo, com => com.LogOff(automaticByTime));
		}

		public Task<RemChangePasswordResult> ChangePasswordAsync(RemClientInformation clientInfo, string userName, string newPassword,
			string oldPassword)
		{
			// Both passwords are decrypted before the communicator compares and stores them.
			newPassword = CryptoHelper.Decrypt(newPassword);
			oldPassword = CryptoHelper.Decrypt(oldPassword);

			return TaskFromCommunicatorResult(clientInfo, com =>
			{
				var result = com.ChangePassword(userName, newPassword, oldPassword);
				// The event fires only for Succeeded, with user info read after the change.
				if (result.Result == RemChangePasswordSuccess.Succeeded)
				{
					FireUserModifiedEvent(RemItemModifiedCause.Changed, com.GetExtUserInfo(userName));
				}

				return result;
			});
		}

		public async Task<RemAddUserResult> AddUserAsync(RemClientInformation clientInfo, RemUserDefinition newUser)
		{
			// A null definition returns MethodCallFailed without contacting the communicator.
			if (newUser == null)
			{
				return new RemAddUserResult { Result = RemAddUserSuccess.MethodCallFailed };
			}

			// Decrypts in place, so the caller's RemUserDefinition holds the plain password
			// afterwards.
			newUser.Password = CryptoHelper.Decrypt(newUser.Password);

			var result = await InvokeInCommunicatorAsync(clientInfo, com => com.AddUser(newUser)).ConfigureAwait(false);
			if (result.Result == RemAddUserSuccess.Succeeded)
			{
				// The added event is built from the submitted definition, not read back from the
				// communicator.
				FireUserModifiedEvent(RemItemModifiedCause.Added, DataCacheConversionExtensions.ToUserInfo(newUser));
			}

			return result;
		}

		public async Task<NamedResult<RemAddGroupSuccess>[]> AddUserGroupsAsync(RemClientInformation clientInfo, RemUserGroup[] groups)
		{
			// Adds each group, and each added group is read back by name to fill result.Changes.
			var result = await InvokeInCommunicatorAsync(clientInfo, com => HandleArrayToSingleActions(groups, RemAddGroupSuccess.Succeeded, com.AddUserGroup,
				group => com.GetUserGroup(group.Name))).ConfigureAwait(false);

			if (result.Changes.Length > 0)
				FireGroupsModifiedEvent(RemItemModifiedCause.Added, result.Changes);

			// Zip pairs successes with input groups by position and stops at the shorter sequence;
			// a null group yields a null Name.
			return result.Successes.Zip(groups, (success, group) => new NamedResult<RemAddGroupSuccess> { Name = group?.Name, Result = success }).ToArray();
		}

		public async Task<NamedResult<RemAddRightSuccess>[]> AddRightsAsync(RemClientInformation clientInfo, RemRight[] newRights)
		{
			// Same pattern as AddUserGroupsAsync, applied to rights, with each changed right read
			// back by name.
			var result = await InvokeInCommunicatorAsync(clientInfo, com => HandleArrayToSingleActions(newRights, RemAddRightSuccess.Succeeded, com.AddRight,
				changedRight => com.GetRight(changedRight.Name))).ConfigureAwait(false);

			if (result.Changes.Length > 0)
				FireRightsModifiedEvent(RemItemModifiedCause.Added, result.Changes);

			return result.Successes.Zip(newRights, (success, right) => new NamedResult<RemAddRightSuccess> { Name = right?.Name, Result = success }).ToArray();
		}

		public async Task<RemChangeUserResult> ChangeUserAsync(RemClientInformation clientInfo, RemUserDefinition changUser)
		{
			if (changUser == null)
			{
				return new RemChangeUserResult { Result = RemChangeUserSuccess.MethodCallFailed };
			}

			changUser.Password = CryptoHelper.Decrypt(changUser.Password);

			// The changed user is read back inside the communicator call, while the communicator
			// is still at hand, and is null unless the change succeeded.
			var (result, changedUser) = await InvokeInCommunicatorAsync(clientInfo, com =>
			{
				RemUserInfo changedUser = null;
				var result = com.ChangeUser(changUser);
				if (result.Result == RemChangeUserSuccess.Succeeded)
				{
					changedUser = com.GetExtUserInfo(changUser.Name);
				}

				return (result, changedUser);

			}).ConfigureAwait(false);

			// The event is raised after the await, outside the communicator call, and only when a
			// read-back user exists.
			if (changedUser != null)
			{
				FireUserModifiedEvent(RemItemModifiedCause.Changed, changedUser);
			}

			return result;
		}

		public async Task<NamedResult<RemChangeGroupSuccess>[]> ChangeUserGroupsAsync(RemClientInformation clientInfo, RemUserGroup[] groups)
		{
			// Mirrors AddUserGroupsAsync but calls ChangeUserGroup and reports the groups with
			// cause Changed.
			var result = await InvokeInCommunicatorAsync(clientInfo, com => HandleArrayToSingleActions(groups, RemChangeGroupSuccess.Succeeded, com.ChangeUserGroup,
				group => com.GetUserGroup(group.Name))).ConfigureAwait(false);

			if (result.Changes.Length > 0)
				FireGroupsModifiedEvent(RemItemModifiedCause.Changed, result.Changes);

			return result.Successes.Zip(groups, (success, group) => new NamedResult<RemChangeGroupSuccess> { Name = group?.Name, Result = success }).ToArray();
		}
		#endregion
	}
}
