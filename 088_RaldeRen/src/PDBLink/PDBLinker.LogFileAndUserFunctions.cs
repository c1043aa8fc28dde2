/*
 * Forwards logging-storage and user-management requests from the client to remote servers and
 * returns their answers. Each logging method builds a lambda for CallServerAdapterFunctionAsync,
 * addressed by server name and naming the logging server as text. Each user method builds one for
 * CallUserManagerFunctionAsync with a fallback result. Passwords pass through CryptoHelper.Encrypt
 * before any lambda captures them. After a user-manager logon or logoff, Settings.CurrentUser is
 * updated and the same logon or logoff is repeated concurrently on every other connected runtime
 * proxy. Two modification events are raised through InvokeSynchronized.
 */
namespace RaldeRen.PDBLink
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Threading.Tasks;
	using RaldeRen.ProjectFileModel;
	using RaldeRen.RemoteService;
	using RaldeRen.Runtime;
	using RaldeRen.RuntimeManagement;
	using RaldeRen.Runtime.Security;


	public partial class PDBLinker : IPDBLinkRun, IPDBLinkBase, IPDBLinkEvents, IPDBLinkEventForwarder
	{
		[ServerProxyTraceSource(Group = ServerProxyTraceGroups.LoggingFunctions)]
		public Task<int> AddLogNoteAsync(string strServer, RemStorage logFile, int historicalLogId, DateTime timestamp, string noteText)
		{
			// The lambda closes over every argument, so the helper only supplies the adapter and
			// the client information and returns the adapter's int unchanged.
			return CallServerAdapterFunctionAsync<int>(
				strServer,
				(adapter, info) => adapter.AddLogNoteAsync(info, logFile, historicalLogId, timestamp, noteText),
				false,
				nameof(AddLogNoteAsync)
			);
		}

		[ServerProxyTraceSource(Group = ServerProxyTraceGroups.LoggingFunctions)]
		public Task<bool> ChangeLogNoteAsync(string strServer, RemStorage logFile, int noteId, string noteText)
		{
			return CallServerAdapterFunctionAsync<bool>(
				strServer,
				(adapter, info) => adapter.ChangeLogNoteAsync(info, logFile, noteId, noteText),
				false,
				nameof(ChangeLogNoteAsync)
			);
		}

		[ServerProxyTraceSource(Group = ServerProxyTraceGroups.LoggingFunctions)]
		public Task<bool> RemoveLogNoteAsync(string strServer, RemStorage logFile, int noteId)
		{
			return CallServerAdapterFunctionAsync<bool>(
				strServer,
				(adapter, info) => adapter.RemoveLogNoteAsync(info, logFile, noteId),
				false,
				nameof(RemoveLogNoteAsync)
			);
		}

		[ServerProxyTraceSource(Group = ServerProxyTraceGroups.LoggingFunctions)]
		public Task<string> GetLogFilePathAsync(string strServer, string storageName)
		{
			// storageName picks the storage on the logging server, and the answer is that
			// storage's current directory.
			return CallServerAdapterFunctionAsync<string>(
				strServer,
				(remIf, ci) => remIf.GetCurrentDirectoryAsync(ci, RemRaldeRenServers.LoggingServer.ToString(), storageName),
				false,
				nameof(GetLogFilePathAsync)
			);
		}

		[ServerProxyTraceSource(Group = ServerProxyTraceGroups.LoggingFunctions)]
		public Task<string> GetCurrentLogFileAsync(string strServer, string storageName)
		{
			return CallServerAdapterFunctionAsync<string>(
				strServer,
				(remIf, ci) => remIf.GetCurrentStorageNameAsync(ci, RemRaldeRenServers.LoggingServer.ToString(), storageName),
				false,
				nameof(GetCurrentLogFileAsync)
			);
		}

		[ServerProxyTraceSource(Group = ServerProxyTraceGroups.LoggingFunctions)]
		public async Task<IEnumerable<string>> EnumLogfilesAsync(string strServer, string storageName)
		{
			// Awaiting here lets the sequence returned by GetStorageNamesAsync be handed back as
			// IEnumerable<string>, because a Task of another element type is not convertible to
			// Task<IEnumerable<string>>.
			return await CallServerAdapterFunctionAsync(
				strServer,
				(remIf, ci) => remIf.GetStorageNamesAsync(ci, RemRaldeRenServers.LoggingServer.ToString(), storageName),
				false,
				nameof(EnumLogfilesAsync)
			).ConfigureAwait(false);
		}

		[ServerProxyTraceSource(Group = ServerProxyTraceGroups.LoggingFunctions)]
		public Task<RemStorageInfo> GetLogFileInfoAsync(string strServer, string storageName, string strFileName)
		{
			return CallServerAdapterFunctionAsync<RemStorageInfo>(
				strServer,
				(remIf, ci) => remIf.GetStorageInfoAsync(ci, RemRaldeRenServers.LoggingServer.ToString(), storageName, strFileName),
				false,
				nameof(GetLogFileInfoAsync)
			);
		}

		[ServerProxyTraceSource(Group = ServerProxyTraceGroups.LoggingFunctions)]
		public async Task<bool> SetLogFilePathAsync(string strServer, string storageName, string strNewPath)
		{
			// Only RemChangeDirectorySuccess.Failed maps to false; every other value the server
			// reports is returned as true.
			return await CallServerAdapterFunctionAsync(
				strServer,
				(remIf, ci) => remIf.ChangeCurrentDirectoryAsync(ci, RemRaldeRenServers.LoggingServer.ToString(), storageName, strNewPath),
				false,
				nameof(SetLogFilePathAsync)
			).ConfigureAwait(false) != RemChangeDirectorySuccess.Failed;
		}

		[ServerProxyTraceSource(Group = ServerProxyTraceGroups.LoggingFunctions)]
		public Task<RemStartNewStorageSuccess> SetNextLogFileAsync(string strServer, string storageName, string strFileName, string historicalFileName = null)
		{
			// historicalFileName defaults to null and is passed through unchanged.
			return CallServerAdapterFunctionAsync<RemStartNewStorageSuccess>(
				strServer,
				(remIf, ci) => remIf.StartNewStorageAsync(ci, RemRaldeRenServers.LoggingServer.ToString(), storageName, strFileName, historicalFileName),
				false,
				nameof(SetNextLogFileAsync)
			);
		}
		public void FireLoggingEventsModified(PDBLoggingEventsModifiedEventArgs e)
		{
			// The null-conditional call means nothing is raised when there are no subscribers.
			InvokeSynchronized(() => LoggingEventsModified?.Invoke(this, e));
		}
		public void FireLoggingCategoriesModified(PDBLoggingCategoriesModifiedEventArgs e)
		{
			InvokeSynchronized(() => LoggingCategoriesModified?.Invoke(this, e));
		}

		public Task<RemAuthorizationSystemTypes> GetAuthorizationSystemAsync()
		{
			// Level (the classic authorization system) is reported when the user manager call gives no answer.
			return CallUserManagerFunctionAsync(
				(remIf, ci) => remIf.GetAuthorizationSystemAsync(),
				false,
				RemAuthorizationSystemTypes.Level,
				nameof(GetAuthorizationSystemAsync)
			);
		}

		[ServerProxyTraceSource(Group = ServerProxyTraceGroups.UserFunctions)]
		public Task<RemChangePasswordResult> ChangePasswordAsync(string strUser, string strNew, string strOld)
		{
			// The parameters are reassigned before the lambda is built, and the lambda captures
			// the variables, so only the encrypted values reach the server.
			strNew = CryptoHelper.Encrypt(strNew);
			strOld = CryptoHelper.Encrypt(strOld);

			return CallUserManagerFunctionAsync(
				(remIf, ci) => remIf.ChangePasswordAsync(ci, strUser, strNew, strOld),
				false,
				null,
				nameof(ChangePasswordAsync)
			);
		}

		[ServerProxyTraceSource(Group = ServerProxyTraceGroups.UserFunctions)]
		public Task<RemVerifyPasswordResult> VerifyPasswordAsync(string strUser, string strNew, string strOld)
		{
			strNew = CryptoHelper.Encrypt(strNew);
			strOld = CryptoHelper.Encrypt(strOld);

			return CallUserManagerFunctionAsync(
				(remIf, ci) => remIf.VerifyPasswordAsync(ci, strUser, strNew, strOld),
				false,
				null,
				nameof(VerifyPasswordAsync)
			);
		}

		[ServerProxyTraceSource(Group = ServerProxyTraceGroups.UserFunctions)]
		public Task<RemAddUserResult> AddUserAsync(RemUserDefinition newUser)
		{
			// A null definition gets a completed task carrying MethodCallFailed without any server
			// call.
			if (newUser == null)
				return Task.FromResult<RemAddUserResult>(new RemAddUserResult { Result = RemAddUserSuccess.MethodCallFailed });

			// The password is overwritten on the caller's object, so after the call that object
			// holds the encrypted value, not the one passed in.
			newUser.Password = CryptoHelper.Encrypt(newUser.Password);

			return CallUserManagerFunctionAsync(
				(remIf, ci) => remIf.AddUserAsync(ci, newUser),
				true,
				null,
				nameof(AddUserAsync)
			);
		}

		[ServerProxyTraceSource(Group = ServerProxyTraceGroups.UserFunctions)]
		public Task<RemUserInfo> GetUserInfoAsync(string strUser)
		{
			return CallUserManagerFunctionAsync(
				(remIf, ci) => remIf.GetUserInfoAsync(ci, strUser),
				false,
				null,
				nameof(GetUserInfoAsync)
			);
		}

		[ServerProxyTraceSource(Group = ServerProxyTraceGroups.UserFunctions)]
		public Task<RemChangeUserResult> ChangeUserAsync(RemUserDefinition changedUser)
		{
			if (changedUser == null)
				return Task.FromResult<RemChangeUserResult>(new RemChangeUserResult { Result = RemChangeUserSuccess.MethodCallFailed });

			// As in AddUserAsync, the caller's object keeps the encrypted password after this
			// call.
			changedUser.Password = CryptoHelper.Encrypt(changedUser.Password);

			return CallUserManagerFunctionAsync(
				(remIf, ci) => remIf.ChangeUserAsync(ci, changedUser),
				true,
				null,
				nameof(ChangeUserAsync)
			);
		}

		[ServerProxyTraceSource(Group = ServerProxyTraceGroups.UserFunctions)]
		public Task<RemUserInfo[]> GetUsersAsync(string strGroup)
		{
			// This overload asks the server for one group's members through GetUsersOfGroupAsync;
			// the parameterless overload below fetches all users.
			return CallUserManagerFunctionAsync(
				(remIf, ci) => remIf.GetUsersOfGroupAsync(ci, strGroup),
				false,
				null,
				nameof(GetUsersAsync)
			);
		}

		[ServerProxyTraceSource(Group = ServerProxyTraceGroups.UserFunctions)]
		public Task<RemUserInfo[]> GetUsersAsync()
		{
			return CallUserManagerFunctionAsync(
				(remIf, ci) => remIf.GetUsersAsync(ci),
				false,
				null,
				nameof(GetUsersAsync)
			);
		}

		[Obsolete]
		[ServerProxyTraceSource(Group = ServerProxyTraceGroups.UserFunctions)]
		public async Task<string[]> GetUserNamesAsync(string strGroup)
		{
			// The group filter below uses string ==, so the match is ordinal and case-sensitive,
			// and a null strGroup matches users whose Group is null.
			var users = await CallUserManagerFunctionAsync(
				(remIf, ci) => remIf.GetUsersAsync(ci),
				false,
				null,
				nameof(GetUserNamesAsync)
			).ConfigureAwait(false);

			// Fetches every user and filters by group on the client. A null result from the server
			// gives null, as GetUsersAsync does.
			return users?.Where(usr => usr.Group == strGroup).Select(usr => usr.Name).ToArray();
		}

		[ServerProxyTraceSource(Group = ServerProxyTraceGroups.UserFunctions)]
		public Task<RemLogOnVerifySuccess> VerifyUserAsync(string strUser, string strPassword, string strCode)
		{
			// Only the password is encrypted; strCode is sent as given.
			strPassword = CryptoHelper.Encrypt(strPassword);

			return CallUserManagerFunctionAsync(
				(remIf, ci) => remIf.VerifyUserAsync(ci, strUser, strPassword, strCode),
				false,
				RemLogOnVerifySuccess.MethodCallFailed,
				nameof(VerifyUserAsync)
			);
		}

		[ServerProxyTraceSource(Group = ServerProxyTraceGroups.UserFunctions)]
		public async Task<RemLogOnVerifySuccess> LogOnAsync(string strUser, string strPassword, string strCode)
		{
			strPassword = CryptoHelper.Encrypt(strPassword);

			var retval = await CallUserManagerFunctionAsync(
				(remIf, ci) => remIf.LogOnAsync(ci, strUser, strPassword, strCode),
				false,
				RemLogOnVerifySuccess.MethodCallFailed,
				nameof(LogOnAsync)
			).ConfigureAwait(false);

			// Only Succeeded and SucceededChangePasswordSoon continue. Every other result,
			// including the MethodCallFailed fallback, returns before CurrentUser changes or any
			// other proxy is contacted.
			if (retval != RemLogOnVerifySuccess.Succeeded &&
				retval != RemLogOnVerifySuccess.SucceededChangePasswordSoon)
				return retval;

			// CurrentUser is set before the other proxies are contacted, so it stays set even if
			// all of them fail.
			Settings.CurrentUser = strUser;

			// Login in any other proxy
			var userManagerProxy = GetUserManagerProxy();

			// Each connected proxy other than the user manager's, with a non-null Server, gets
			// LogOnAsync with the user name and null password and code. WhenAll waits for all of
			// them, but their results are discarded, so the caller always gets the user manager's
			// answer.
			await Task.Run(() =>
				Task.WhenAll(
					runtimeProxies
						.Where(serverProxy => userManagerProxy != serverProxy && serverProxy.IsConnected && serverProxy.Server != null)
						.Select(async pr =>
						{
							try
							{
								return await pr.Server.LogOnAsync(Settings.GetClientInformation(), strUser, null, null).ConfigureAwait(false);
							}
							catch (Exception ex)
							{
								// A failure on one proxy is passed to HandleRuntimeException and
								// turned into MethodCallFailed, so WhenAll does not fault and the
								// remaining proxies still finish.
								HandleRuntimeException(pr, "LogOn", ex);
								return RemLogOnVerifySuccess.MethodCallFailed;
							}
						})
				)
			).ConfigureAwait(false);

			return retval;
		}

		[ServerProxyTraceSource(Group = ServerProxyTraceGroups.UserFunctions)]
		public async Task<RemLogOnResult> LogOnWithCodeAsync(string strCode, string strPassword)
		{
			strPassword = CryptoHelper.Encrypt(strPassword);

			// A null answer is replaced by a MethodCallFailed result, so the checks below never
			// dereference null.
			var retval = await CallUserManagerFunctionAsync(
				(remIf, ci) => remIf.LogOnWithCodeAsync(ci, strCode, strPassword),
				false,
				null,
				nameof(LogOnWithCodeAsync)
			).ConfigureAwait(false) ?? new RemLogOnResult { Result = RemLogOnVerifySuccess.MethodCallFailed };

			// A user manager that gave no answer is reported as a failed call, as in LogOnAsync.
			if (retval.Result != RemLogOnVerifySuccess.Succeeded &&
				retval.Result != RemLogOnVerifySuccess.SucceededChangePasswordSoon)
				return retval;

			// The caller supplied only a code, so the user name is taken from the server's result.
			Settings.CurrentUser = retval.UserName;

			// Login in any other proxy
			var userManagerProxy = GetUserManagerProxy();

			await Task.Run(() =>
				Task.WhenAll(
					runtimeProxies
						.Where(serverProxy => userManagerProxy != serverProxy && serverProxy.IsConnected && serverProxy.Server != null)
						.Select(async pr =>
						{
							try
							{
								// The other proxies receive the name the user manager resolved
								// from the code, not the code itself.
								return await pr.Server.LogOnAsync(Settings.GetClientInformation(), retval.UserName, null, null).ConfigureAwait(false);
							}
							catch (Exception ex)
							{
								HandleRuntimeException(pr, "LogOnWithCode", ex);
								return RemLogOnVerifySuccess.MethodCallFailed;
							}
						})
				)
			).ConfigureAwait(false);

			return retval;
		}

		[ServerProxyTraceSource(Group = ServerProxyTraceGroups.UserFunctions)]
		public async Task<bool> LogOffAsync(bool bAuto)
		{
			// False is the fallback when the user manager gives no answer.
			bool retval = await CallUserManagerFunctionAsync(
				(remIf, ci) => remIf.LogOffAsync(ci, bAuto),
				false,
				false,
				nameof(LogOffAsync)
			).ConfigureAwait(false);

			// CurrentUser is cleared, and the other proxies are logged off, even when the user
			// manager returned false.
			Settings.CurrentUser = null;

			// Logoff in any other proxy
			var userManagerProxy = GetUserManagerProxy();

			await Task.Run(() =>
				Task.WhenAll(
					runtimeProxies
						.Where(serverProxy => userManagerProxy != serverProxy && serverProxy.IsConnected && serverProxy.Server != null)
						.Select(async pr =>
						{
							try
							{
								// bAuto is not forwarded; every other proxy receives false.
								return await pr.Server.LogOffAsync(Settings.GetClientInformation(), false).ConfigureAwait(false);
							}
							catch (Exception ex)
							{
								// As in LogOnAsync, an exception from one proxy is handed to
								// HandleRuntimeException and returns false, so the other proxies
								// are still logged off.
								HandleRuntimeException(pr, "LogOff", ex);
								return false;
							}
						})
				)
			).ConfigureAwait(false);

			return retval;
		}

		[ServerProxyTraceSource(Group = ServerProxyTraceGroups.UserFunctions)]
		public async Task<RemAddGroupSuccess> AddUserGroupAsync(RemUserGroup group)
		{
			// The single group is wrapped in a one-element array for the batch call, so only the
			// first result matters.
			var retval = await CallUserManagerFunctionAsync(
				(remIf, ci) => remIf.AddUserGroupsAsync(ci, new[] { group }),
				true,
				null,
				nameof(AddUserGroupAsync)
			).ConfigureAwait(false);

			// A null array, an empty array or a null first entry all give
			// default(RemAddGroupSuccess).
			return retval?.FirstOrDefault()?.Result ?? default(RemAddGroupSuccess);
		}
	}
}
