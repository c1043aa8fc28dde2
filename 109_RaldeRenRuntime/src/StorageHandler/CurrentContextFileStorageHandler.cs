namespace RaldeRen.Runtime.StorageHandler;

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using RaldeRen.Diagnostics;
using RaldeRen.NetCommands;
using RaldeRen.ProjectFileModel;
using RaldeRen.ProjectFileModel.Internals;
using RaldeRen.RemoteService;
using RaldeRen.Async;
using RaldeRen.Runtime.Filter;
using RaldeRen.Runtime.Internals;
using RaldeRen.Runtime.Internals.Extensions;
using RaldeRen.Runtime.LanguageServer;
using RaldeRen.Runtime.PowerFail;
using RaldeRen.Runtime.Shared;
using RaldeRen.Runtime.SqlFileStorage;
using RaldeRen.Runtime.StorageServer;
using RaldeRen.Runtime.VariableServer;

/// <summary>
/// Passes values to a <see cref="IHistoricalFileStorage"/>.
/// </summary>
/// <typeparam name="T">
/// The type of <see cref="IHistoricalFileStorage"/> this class should
/// handle.
/// </typeparam>
public abstract class CurrentContextFileStorageHandler<T, TEntry, TRemEntry> :
	HistoricalFileStorageHandler<T, TRemEntry>,
	ICurrentContextStorageHandler
	where T : IHistoricalFileStorage, IDisposable, new()
	where TEntry : IHistoricalFileEntry
{
	#region Fields

	private readonly ConcurrentDictionary<string, IHistoricalStorageHandler> storageLocationHandlers =
		new ConcurrentDictionary<string, IHistoricalStorageHandler>();
	private readonly StorageBuffer<TEntry> storageBuffer;

	private T currentFile;
	private IValueChangeCallbackHandler newFileTriggerVariableHandle;
	private IFilePathFactory filePathFactory;
	private IVariableConnectionManager stateVariableConnectionManager;

	private ISchedulerService schedulerService;
	private IObjectService objectService;

	private ScheduleEvent scheduleEvent;

	#endregion Fields

	#region Constructors

	/// <summary>
	/// Creates a new <see cref="CurrentContextFileStorageHandler{T, TEntry, TRemEntry}"/> instance, operating
	/// on the given <paramref name="buffer"/>.
	/// </summary>
	protected CurrentContextFileStorageHandler(RemRaldeRenServers server, StorageBuffer<TEntry> buffer)
		: base(server)
	{
		this.storageBuffer = buffer;
	}

	/// <summary>
	/// Creates a new <see cref="CurrentContextFileStorageHandler{T, TEntry, TRemEntry}"/> instance, operating on a new storage buffer.
	/// </summary>
	protected CurrentContextFileStorageHandler(RemRaldeRenServers server)
		: this(server, new StorageBuffer<TEntry>())
	{
	}

	/// <summary>
	/// Creates a handler that stores into the given location.
	/// </summary>
	protected abstract HistoricalFileStorageHandler<T, TRemEntry> CopyToLocationHandler(string currentUrl);

	/// <summary>
	/// Selects the buffered entries matching the given filter.
	/// </summary>
	protected abstract TRemEntry[] OnSelectBufferedEntries(
		TEntry[] bufferedValues,
		IEnumerable<IClause> dataFilter,
		RemStorage currentReStorage);

	/// <summary>
	/// Gets the storage buffer.
	/// </summary>
	protected StorageBuffer<TEntry> StorageBuffer => this.storageBuffer;

	IStorageBuffer ICurrentContextStorageHandler.StorageBuffer => this.storageBuffer;

	/// <summary>
	/// Gets or sets the configuration of the storage handler.
	/// </summary>
	public HistoricalFileStorageHandlerConfiguration StorageHandlerConfiguration { get; set; }

	/// <summary>
	/// Gets the storage handler manager.
	/// </summary>
	protected IStorageHandlerManager StorageHandlerManager { get; private set; }

	private async Task InitializeCurrentFileAsync()
	{
		string contextName;
		try
		{
			// createNew is false so that an existing open context with a matching name is found
			// instead of generating a new numbered name.
			contextName = await this.OnGetContextNameAsync(default, false).ConfigureAwait(false);
		}
		catch (Exception e)
		{
			DebugTrace.WriteLine(
				DebugTraceLevel.Error,
				RuntimeTraceGroupNames.FileManager,
				$"Exception occurred while initializing index file: {e}");
			throw;
		}

		string expectedCurrentFilePath;
		T fileStorage;
		try
		{
			var directory = this.DirectoryFullName;
			expectedCurrentFilePath = await this.OnGetAbsolutFilePathAsync(directory, contextName, this.FileExtension)
				.ConfigureAwait(false);
			fileStorage = await this.InitializeCurrentFileAsync(directory, expectedCurrentFilePath, contextName)
				.ConfigureAwait(false);

			this.currentFile = fileStorage;
		}
		catch (Exception e)
		{
			DebugTrace.WriteLine(
				DebugTraceLevel.Error,
				RuntimeTraceGroupNames.FileManager,
				$"Exception occurred while initializing current file: {e}");
			throw;
		}

		if (fileStorage is null)
		{
			return;
		}

		// A reopened file whose path differs from the name derived from the current time belongs
		// to an earlier period, so a new context is started immediately.
		if (fileStorage.FilePath != expectedCurrentFilePath)
		{
			await this.ChangeFileAsync().ConfigureAwait(false);
		}
	}

	/// <summary>
	/// Gets the database entry and storage instance for the current file.
	/// </summary>
	/// <param name="directoryFullName">
	/// The directory containing the current file.
	/// </param>
	/// <param name="expectedCurrentFilePath">
	/// The path to the current file.
	/// </param>
	/// <param name="contextName">
	/// The name of the file.
	/// </param>
	private async Task<T> InitializeCurrentFileAsync(
		string directoryFullName,
		string expectedCurrentFilePath,
		string contextName)
	{
		IndexFileFileEntry fileEntry;
		T fileStorage;

		if (!Directory.Exists(directoryFullName))
		{
			Directory.CreateDirectory(directoryFullName);
		}

		fileEntry = await this.IndexFile.GetCurrentFileDbEntryAsync().ConfigureAwait(false);
		fileStorage = default;

		// verify that the file storage instance defined in the file entry is valid
		if (fileEntry is not null)
		{
			fileStorage = await this.OnOpenFileAsync(fileEntry.FilePath, false, true).ConfigureAwait(false);

			// An index entry that does not match its file makes the index rebuild from disk and
			// the current entry be read again.
			if (!fileEntry.IsValid(fileStorage))
			{
				await (fileStorage?.CloseAsync() ?? Task.CompletedTask).ConfigureAwait(false);
				await this.IndexFile.RenewAsync().ConfigureAwait(false);

				// re-read the file database entry
				fileEntry = await this.IndexFile.GetCurrentFileDbEntryAsync().ConfigureAwait(false);
				fileStorage = await this.OnOpenFileAsync(fileEntry?.FilePath, false, true).ConfigureAwait(false);
			}
		}

		// A file opened from the index is reused; a new file is created and indexed only when none
		// could be opened.
		if (fileStorage is not null)
		{
			return fileStorage;
		}

		(fileEntry, fileStorage) = await this.CreateNewCurrentFileAsync(
			ServerSideConstants.UserInfo,
			expectedCurrentFilePath,
			FastDateTime.Now,
			contextName).ConfigureAwait(false);

		await this.IndexFile.InsertFileDbEntryAsync(fileEntry).ConfigureAwait(false);
		return fileStorage;
	}

	/// <summary>
	/// Creates a new current file.
	/// </summary>
	/// <returns>
	/// A <see cref="ValueTuple{T1,T2}"/> containing the database entry for the new file
	/// and the instance of the new file storage.
	/// </returns>
	protected async Task<(IndexFileFileEntry, T)> CreateNewCurrentFileAsync(
		ExecutingUserInfo userInfo,
		string currentFilePath,
		DateTime startTime,
		string name)
	{
		var fileDbEntry = new IndexFileFileEntry
		{
			FilePath = currentFilePath,
			Start = startTime.ToDateTimeOffset(),
			Current = true,
			Name = name,
		};

		// Two attempts: after a failure the partly created file is deleted and creation retried
		// once; if deletion fails, or the second attempt fails, the exception propagates.
		foreach (var attempt in Enumerable.Range(1, 2))
		{
			try
			{
				var newFile = await this.OnCreateFileAsync(fileDbEntry).ConfigureAwait(false);
				await newFile.SaveMetadataAsync().ConfigureAwait(false);

				RuntimeServerAsync<ProjectSystem, StorageManagerTraceGroups>.TraceSource.TraceVerbose(
					StorageManagerTraceGroups.Context,
					$"New context created by '{userInfo.UserName}({userInfo.MachineName})' (Storage handler: {this.Name}): {currentFilePath}");
				this.OnStorageChanged(RemChangeStorageAction.NewContextCreated, userInfo, fileDbEntry.ToRemContextInfo(), null);

				return (fileDbEntry, newFile);
			}
			catch (Exception)
			{
				if (await this.OnDeleteAsync(userInfo, name, currentFilePath).ConfigureAwait(false)
					== RemDeleteStorageSuccess.Failed)
				{
					DebugTrace.WriteLine(
						DebugTraceLevel.Error,
						RuntimeTraceGroupNames.FileManager,
						$"Failed to delete corrupt file '{currentFilePath}'");
					throw;
				}

				if (attempt == 2)
				{
					throw;
				}
			}
		}

		// Unreachable in practice, since each pass returns or throws; kept so every path returns a
		// value.
		return (fileDbEntry, default);
	}

	/// <summary>
	/// Creates a new file entry instance for a new storage.
	/// </summary>
	protected virtual async Task<T> OnCreateFileAsync(IndexFileFileEntry fileDbEntry)
	{
		var newFile = new T();
		await newFile.CreateAsync(this.PowerFailureServer, fileDbEntry, this.LanguageServer.SystemLcid)
			.ConfigureAwait(false);

		return newFile;
	}

	/// <summary>
	/// Gets the current file.
	/// </summary>
	protected virtual Task<T> OnGetCurrentFileAsync() => Task.FromResult<T>(this.currentFile);

	#endregion Constructors

	#region IStorageHandler implementation

	/// <summary>
	/// Waits for OnDisposeAsync to finish before the base class is disposed; exceptions from
	/// OnDisposeAsync are traced.
	/// </summary>
	protected override void OnDisposeManaged()
	{
		try
		{
			this.OnDisposeAsync().GetAwaiter().GetResult();
		}
		catch (Exception e)
		{
			DebugTrace.WriteLine(
				DebugTraceLevel.Error,
				RuntimeTraceGroupNames.FileManager,
				$"Exception occurred while disposing storage handler: {e}");
		}
		finally
		{
			GC.SuppressFinalize(this);
			base.OnDisposeManaged();
		}
	}

	/// <summary>
	/// Closes the current file and releases all acquired resources.
	/// </summary>
	protected virtual async Task OnDisposeAsync()
	{
		using (await this.HistoricalFilesLock.LockAsync().ConfigureAwait(false))
		{
			if (this.currentFile is not null)
			{
				await this.currentFile.CloseAsync().ConfigureAwait(false);
			}

			this.currentFile?.Dispose();
			this.currentFile = default;
		}
	}

	#endregion IStorageHandler implementation

	#region ICurrentContextStorageHandler implementation

	/// <summary>
	/// Gets a cached value of the current contexts name.
	/// </summary>
	public virtual async Task<string> GetCurrentContextNameAsync()
	{
		using var lck = await this.HistoricalFilesLock.LockAsync().ConfigureAwait(false);
		return this.currentFile.Name;
	}

	public string CurrentFileName => this.currentFile?.GetFileName() ?? string.Empty;

	/// <summary>
	/// Starts a new context.
	/// </summary>
	public async Task<RemStartNewStorageSuccess> StartNewContextNameAsync(
		ExecutingUserInfo userInfo,
		string name,
		string historicalName)
	{
		// Checked before taking the lock so an unchanged name returns without waiting.
		if ((historicalName == null && name == this.CurrentFileName)
			|| (name != null && historicalName == name))
		{
			return RemStartNewStorageSuccess.TargetStorageExists;
		}

		Guard.ThrowIfReferenceNull("this.ArchiveConfiguration", this.StorageHandlerConfiguration);

		// All file changes run under HistoricalFilesLock; ChangeFileAsync itself does not lock, so
		// callers must hold it.
		var fileLock = await this.HistoricalFilesLock.LockAsync().ConfigureAwait(false);
		try
		{
			if (this.StorageHandlerConfiguration.StorageChangeEvent == StorageChangeEvent.ByTrigger)
			{
				return await this.ChangeFileAsync(userInfo, name, historicalName).ConfigureAwait(false);
			}
			else
			{
				return RemStartNewStorageSuccess.StartNewStorageNotAllowed;
			}
		}
		catch (Exception e)
		{
			RuntimeServerAsync<ProjectSystem, StorageManagerTraceGroups>.TraceSource.TraceException(
				StorageManagerTraceGroups.Context,
				$"Exception occurred while starting new context (Storage handler: {this.Name}): {e}");
		}
		finally
		{
			fileLock.Dispose();
		}

		return RemStartNewStorageSuccess.Failed;
	}

	#endregion ICurrentContextStorageHandler implementation

	#region CopyToSpecificLocationStorageHandler implementation

	/// <summary>
	/// Negotiates a handler for the given machine name.
	/// </summary>
	/// <param name="machineName">The name of the machine.</param>
	public async Task<IHistoricalStorageHandler> CreateClientSpecificStorageHandler(string machineName)
	{
		Task initialize = null;
		// The factory may run more than once under contention, but only the call whose handler was
		// stored waits for initialization; other callers may get a handler still initializing.
		var theHandler = this.storageLocationHandlers.GetOrAdd(machineName, m =>
		{
			var destination = this.CopyToLocationHandler(this.DirectoryFullName);
			initialize = destination.InitialisePowerFailAsync(this.PowerFailureServer);
			return destination;
		});

		if (initialize is not null)
		{
			await initialize.ConfigureAwait(false);
		}

		return theHandler;
	}

	/// <summary>
	/// Cleans up for the given machine name.
	/// </summary>
	/// <param name="machineName">The name of the machine.</param>
	public Task RemoveClientSpecificStorageHandler(string machineName)
	{
		if (this.storageLocationHandlers.TryRemove(machineName, out var handler))
		{
			(handler as IDisposable)?.Dispose();
		}

		return Task.CompletedTask;
	}

	public Task<T1> GetClientSpecificStorageHandler<T1>(string machineName)
		where T1 : class, IHistoricalStorageHandler =>
		this.storageLocationHandlers.TryGetValue(machineName, out var handler) ? Task.FromResult(handler as T1) :
		Task.FromResult<T1>(null);

	#endregion CopyToSpecificLocationStorageHandler implementation

	#region Property change handling

	protected Task ChangeFileAsync() => this.ChangeFileAsync(
		ServerSideConstants.UserInfo,
		null,
		null);

	protected async Task<RemStartNewStorageSuccess> ChangeFileAsync(
		ExecutingUserInfo userInfo,
		string newFileName,
		string historicalFileName = null)
	{
		using var ___ = RuntimeServerAsync<ProjectSystem, StorageManagerTraceGroups>.TraceSource.GetTracker(
						 StorageManagerTraceGroups.Context,
						 "ChangeFileAsync " + newFileName);
		return await this.OnChangeFileAsync(userInfo, newFileName, historicalFileName).ConfigureAwait(false);
	}

	/// <summary>
	/// Changes the current file.
	/// </summary>
	/// <returns>
	/// <see cref="RemStartNewStorageSuccess.Succeeded"/> if the file was changed successfully, otherwise 
	/// <see cref="RemStartNewStorageSuccess.TargetStorageExists"/>.
	/// </returns>
	protected virtual async Task<RemStartNewStorageSuccess> OnChangeFileAsync(
		ExecutingUserInfo userInfo,
		string newFileName,
		string newPreviousFileName)
	{
		var currentTime = FastDateTime.Now;

		// change name of current file to historical file name
		if (!this.OnChangeFileValidateNewContextName(
			newFileName,
			newPreviousFileName))
		{
			return RemStartNewStorageSuccess.TargetStorageExists;
		}

		// The field is cleared before finalizing so that a failure part way leaves no
		// half-finalized file as the current one.
		var curFile = this.currentFile;
		if (curFile is not null)
		{
			this.currentFile = default;

			// finalize the current file using the given/ default name.
			await curFile.FinalizeAsync(currentTime, newPreviousFileName).ConfigureAwait(false);

			// Rename file.
			var fileDbEntry = await this.IndexFile.GetFileDbEntryByFilePathAsync(curFile.FilePath)
				.ConfigureAwait(false);

			if (fileDbEntry is null)
			{
				fileDbEntry = new IndexFileFileEntry
				{
					FilePath = curFile.FilePath,
					Start = curFile.Timestamp,
					Name = curFile.Name,
				};
			}

			fileDbEntry.End = curFile.FinalizedTimestamp;
			fileDbEntry.Current = curFile.Current;

			// The rename is best effort: if the target exists or the move throws, the entry keeps
			// its old path and name and the change still proceeds.
			if (!string.IsNullOrEmpty(newPreviousFileName))
			{
				var currentFilePath =
					await this.OnGetAbsolutFilePathAsync(
						this.DirectoryFullName,
						newPreviousFileName,
						this.FileExtension).ConfigureAwait(false);
				if (!File.Exists(currentFilePath))
				{
					try
					{
						File.Move(fileDbEntry.FilePath, currentFilePath);

						fileDbEntry.Name = newPreviousFileName;
						fileDbEntry.FilePath = currentFilePath;
					}
					catch (Exception e)
					{
						RuntimeServerAsync<ProjectSystem, StorageManagerTraceGroups>.TraceSource.WriteLine(
							DebugTraceLevel.Warning,
							StorageManagerTraceGroups.Context,
							$"Failed to rename historical file from '{fileDbEntry.Name}' to '{newPreviousFileName}': {e.Message}");
					}
				}
				else
				{
					RuntimeServerAsync<ProjectSystem, StorageManagerTraceGroups>.TraceSource.WriteLine(
						DebugTraceLevel.Error,
						StorageManagerTraceGroups.Context,
						$"Failed to rename historical file from '{fileDbEntry.Name}' to '{newPreviousFileName}'. (File already exists)");
				}
			}

			// The index is updated even when the rename failed, so the end time and current flag
			// are always recorded.
			await this.IndexFile.UpdateFileDbEntryAsync(fileDbEntry).ConfigureAwait(false);

			curFile.Dispose();
			fileDbEntry = default;
		}

		// delete old files to preserve file limits
		await this.DeleteOldFilesAsync().ConfigureAwait(false);

		// create and set new current file
		newFileName = await this.OnGetContextNameAsync(newFileName).ConfigureAwait(false);

		var existingFileDbEntry = await this.IndexFile.GetFileDbEntryByNameAsync(newFileName).ConfigureAwait(false);

		// A name already used by a finalized file is replaced by a freshly generated one instead
		// of being reused.
		if (existingFileDbEntry?.End is not null)
		{
			newFileName = await this.OnGetContextNameAsync(null).ConfigureAwait(false);
		}

		// determine the new current file path
		var newCurrentFilePath = await this
			.OnGetAbsolutFilePathAsync(this.DirectoryFullName, newFileName, this.FileExtension).ConfigureAwait(false);
		var (currentFileFileDbEntry, newCurrentFile) =
			await this.CreateNewCurrentFileAsync(userInfo, newCurrentFilePath, currentTime, newFileName)
				.ConfigureAwait(false);
		this.currentFile = newCurrentFile;

		await this.IndexFile.InsertFileDbEntryAsync(currentFileFileDbEntry).ConfigureAwait(false);
		return RemStartNewStorageSuccess.Succeeded;
	}

	/// <summary>
	/// Checks wether the context can be changed.
	/// </summary>
	/// <param name="_newContextName">The new context name.</param>
	/// <param name="_historicalContextName">The current historical context name.</param>
	private bool OnChangeFileValidateNewContextName(
		string _newContextName,
		string _historicalContextName)
	{
		// Both parameters are null when the change is automatic; then the check only fails if the
		// current name is empty, because null is compared with CurrentFileName.
		if (_historicalContextName == null && _newContextName == this.CurrentFileName
			|| _newContextName != null && _historicalContextName == _newContextName)
		{
			// context is unchanged
			return false;
		}

		// The historical name takes precedence because that is the file that would be created by
		// renaming; the new name is checked only when no historical name is given.
		string filenameToCheck = null;
		if (!string.IsNullOrEmpty(_historicalContextName))
		{
			filenameToCheck = _historicalContextName;
		}
		else if (!string.IsNullOrEmpty(_newContextName))
		{
			filenameToCheck = _newContextName;
		}

		if (filenameToCheck is not null)
		{
			var currentFileFullName = this.ConvertToValidAbsoluteFilePath(filenameToCheck);
			if (File.Exists(currentFileFullName))
			{
				RuntimeServerAsync<ProjectSystem, StorageManagerTraceGroups>.TraceSource.WriteLine(
					DebugTraceLevel.Error,
					StorageManagerTraceGroups.Context,
					$"Failed to change context. (File '{Path.GetFileName(currentFileFullName)}' already exists)");

				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// Deletes old files to preserve configured file space limits.
	/// </summary>
	private async Task DeleteOldFilesAsync()
	{
		// A set, so a file picked by both the count and the size rule is deleted once.
		var fileEntriesToDelete = new HashSet<IndexFileFileEntry>();

		// Check file count limit
		if (this.StorageHandlerConfiguration.MaximumFilesCount > 0)
		{
			var allFileDbEntries = await this.IndexFile.GetFileDbEntriesAsync().ConfigureAwait(false);
			// Files with an end time sort first, newest first, and open files last; everything
			// past the configured count is a candidate, but open or current files are never
			// selected.
			fileEntriesToDelete.AddRange(
				allFileDbEntries
					.OrderByDescending(fe => fe.End.HasValue)
					.ThenByDescending(fe => fe.End)
					.Skip(this.StorageHandlerConfiguration.MaximumFilesCount.Value)
					.Where(fe => fe.End.HasValue && !fe.Current));
		}

		// Check file size limit
		if (this.StorageHandlerConfiguration.MaximumFileSizeKb > 0)
		{
			var allFileDbEntries = (await this.IndexFile.GetFileDbEntriesAsync().ConfigureAwait(false)).ToArray();
			var fileSizes = new Dictionary<string, long>(allFileDbEntries.Length);
			foreach (var file in allFileDbEntries.Select(fe => fe.FilePath))
			{
				try
				{
					// Sizes are held in whole KiB, rounded down, so files under 1024 bytes count
					// as zero toward the limit.
					fileSizes.Add(file, new FileInfo(file).Length / 1024);
				}
				catch (Exception e)
				{
					DebugTrace.WriteLine(
						DebugTraceLevel.Error,
						RuntimeTraceGroupNames.FileManager,
						$"Failed to determine file size of '{file}': {e}");
				}
			}

			// Example: limit 1000 KiB, files of 600, 300 and 200 KiB sum to 1100, so the oldest
			// finalized file is removed first until the sum drops below 1000.
			var fileSize = fileSizes.Values.Sum();
			if (fileSize >= this.StorageHandlerConfiguration.MaximumFileSizeKb)
			{
				// Only finalized, non-current files whose size could be read are removed, oldest
				// end time first; the current file alone can keep the total over the limit.
				foreach (var fileEntry in allFileDbEntries
					.Where(fe =>
					{
						return fileSizes.ContainsKey(fe.FilePath) && fe.End.HasValue && !fe.Current;
					})
					.OrderBy(fe => fe.End))
				{
					fileSize -= fileSizes[fileEntry.FilePath];
					fileEntriesToDelete.Add(fileEntry);
					if (fileSize < this.StorageHandlerConfiguration.MaximumFileSizeKb)
					{
						break;
					}
				}
			}
		}

		// delete identified files
		if (fileEntriesToDelete.Count > 0)
		{
			RuntimeServerAsync<ProjectSystem, StorageManagerTraceGroups>.TraceSource.TraceVerbose(
				StorageManagerTraceGroups.Context,
				$"Deleting {fileEntriesToDelete.Count} old context(s).. (Storage handler: {this.Name})");

			var deletedFiles = await Task.WhenAll(fileEntriesToDelete.Select(async fileEntry =>
			{
				var remDeleteResult =
					await this.DeleteContextAsync(ServerSideConstants.UserInfo, fileEntry.Name).ConfigureAwait(false);
				if (remDeleteResult != RemDeleteStorageSuccess.Succeeded)
				{
					DebugTrace.WriteLine(
						DebugTraceLevel.Error,
						RuntimeTraceGroupNames.FileManager,
						$"Failed to delete old file '{fileEntry.Name}': {remDeleteResult}");
				}

				// Only successfully deleted files are removed from the index; failed ones stay
				// listed and are tried again on the next file change.
				return remDeleteResult != RemDeleteStorageSuccess.Succeeded ? (int?)null : fileEntry.Id;
			})
				.ToArray()
			).ConfigureAwait(false);

			await this.IndexFile
				.DeleteFileDbEntryAsync(deletedFiles.Where(x => x.HasValue).Select(x => x.Value).ToArray())
				.ConfigureAwait(false);
		}
	}

	#endregion Property change handling

	#region Internals

	private static class ContextNameParser
	{
		private static readonly Regex NumberedContextNameRegEx = new Regex(
			"^(.+)\\((\\d+)\\)$",
			RegexOptions.CultureInvariant | RegexOptions.Compiled);

		/// <summary>
		/// Recognises names of the form "base(n)"; example: "Run(12)" gives base "Run" and 12,
		/// while "Run" alone does not match.
		/// </summary>
		public static bool TryParse(string contextName, out string baseName, out int number)
		{
			baseName = null;
			number = -1;

			if (string.IsNullOrEmpty(contextName))
			{
				return false;
			}

			var match = NumberedContextNameRegEx.Match(contextName);
			if (!match.Success)
			{
				return false;
			}

			baseName = match.Groups[1].Value;
			return int.TryParse(match.Groups[2].Value, out number);
		}

		public static bool TryParseWithBaseName(string contextName, string expectedBaseName, out int number)
		{
			if (!TryParse(contextName, out var baseName, out number))
			{
				return false;
			}

			if (expectedBaseName is null)
			{
				return true;
			}

			return baseName == expectedBaseName;
		}

		public static string GetNextNumberedName(string baseName, int currentNumber)
			=> $"{baseName}({currentNumber + 1})";
	}

	/// <summary>
	/// Creates a context name suffix that ensures that an unused context name exists.
	/// </summary>
	private async Task<string> GetNewNumberedContextNameAsync(string baseContextName)
	{
		Guard.ThrowIfStringIsNullOrWhitspace(nameof(baseContextName), baseContextName);

		var allFileDbEntries = await this.IndexFile.GetFileDbEntriesAsync().ConfigureAwait(false);
		// Returns the base name unchanged when no indexed file carries exactly that name, so the
		// first context of a given base gets no suffix.
		if (allFileDbEntries.All(fe => fe.Name != baseContextName))
		{
			return baseContextName;
		}

		// Example: with "Run", "Run(2)" and "Run(5)" indexed, the highest suffix is 5 and the
		// result is "Run(6)"; with only "Run" present, DefaultIfEmpty(1) makes the result
		// "Run(2)".
		var number = allFileDbEntries
			.Select(fe => ContextNameParser.TryParseWithBaseName(fe.Name, baseContextName, out var n) ? n : (int?)default)
			.Where(n => n.HasValue)
			.DefaultIfEmpty(1)
			.Max() ?? 1;

		return ContextNameParser.GetNextNumberedName(baseContextName, number);
	}

	private async Task<string> GetCurrentNumberedContextNameAsync(string baseContextName)
	{
		Guard.ThrowIfStringIsNullOrWhitspace(nameof(baseContextName), baseContextName);

		var allFileDbEntries = await this.IndexFile.GetFileDbEntriesAsync().ConfigureAwait(false);
		// Matches by prefix, so "Run" also matches "Runner"; the most recently started match
		// decides the number.
		var lastCorrespondingStorage = allFileDbEntries
						.Where((fe) => fe.Name?.StartsWith(baseContextName) ?? false)
						.OrderByDescending(it => it.Start)
						.FirstOrDefault();

		if (lastCorrespondingStorage is null)
		{
			return baseContextName;
		}

		var number = 1;
		// A still-open current file with a matching name is reused as is, so a restart continues
		// writing into the same context.
		if (!lastCorrespondingStorage.End.HasValue && lastCorrespondingStorage!.Current)
		{
			return lastCorrespondingStorage.Name;
		}

		// This means, that the current name doesn't have a number at the end because the last file name had no number.
		if (ContextNameParser.TryParseWithBaseName(lastCorrespondingStorage?.Name, null, out var currentNumber))
		{
			number = currentNumber;
		}

		return ContextNameParser.GetNextNumberedName(baseContextName, number);
	}

	/// <summary>
	/// Gets the absolute path to the storage file.
	/// </summary>
	/// <param name="directoryFullName">
	/// The directory to search the file in.
	/// </param>
	/// <param name="formatedContextName">
	/// The name of the file.
	/// </param>
	/// <param name="extension">
	/// The file extension to use.
	/// </param>
	protected virtual async Task<string> OnGetAbsolutFilePathAsync(
		string directoryFullName,
		string formatedContextName,
		string extension)
	{
		Guard.ThrowIfStringIsNullOrWhitspace(nameof(formatedContextName), formatedContextName);

		formatedContextName = await this.ConvertToFileNameAsync(formatedContextName).ConfigureAwait(false);
		// The extension may be given with or without a leading dot; "csv" and ".csv" both give
		// "name.csv".
		var fileName = extension.StartsWith(".") ?
			formatedContextName + extension :
			formatedContextName + '.' + extension;
		return Path.Combine(directoryFullName, fileName);
	}

	/// <summary>
	/// Determines the event time for the next file change event.
	/// </summary>
	/// <param name="currentTime">
	/// The current time.
	/// </param>
	/// <returns>
	/// The time stamp of the next file change event or <see langword="null"/>
	/// if no such event is configured.
	/// </returns>
	protected DateTime? GetNextFileChangeEventTime(DateTime currentTime)
	{
		// A timeout of a whole number of weeks is aligned to week starts; example: 14 days
		// schedules the start of the week after next.
		if (this.StorageHandlerConfiguration.FileChangeTimeout.Days > 0)
		{
			if (this.StorageHandlerConfiguration.FileChangeTimeout.Days % 7 == 0)
			{
				return currentTime.GetStartOfNextWeek(this.StorageHandlerConfiguration.FileChangeTimeout.Days / 7);
			}
		}

		switch (this.StorageHandlerConfiguration.StorageChangeEvent)
		{
			case StorageChangeEvent.ByTimeSpan:
				var timeout = this.StorageHandlerConfiguration.FileChangeTimeout;
				// One tick is added so that a time lying exactly on an event boundary moves to the
				// next one instead of firing again at once.
				return currentTime.AddTicks(timeout.Ticks + 1).GetCurrentEventTime(timeout);

			case StorageChangeEvent.ByWeek:
				return currentTime.GetStartOfNextWeek(1);

			case StorageChangeEvent.ByMonth:
				// The first day of the following month at midnight, taken from the date part only.
				return new DateTime(currentTime.Date.Year, currentTime.Date.Month, 1).AddMonths(1);

			case StorageChangeEvent.ByYear:
				return new DateTime(currentTime.Date.Year, 1, 1).AddYears(1);

			case StorageChangeEvent.ByTrigger:
			case StorageChangeEvent.None:
			default:
				return null;
		}
	}

	/// <summary>
	/// Generates a base name for the context.
	/// </summary>
	/// <param name="newFileName">The explictly assigned new file name.</param>
	/// <param name="currentTime">The time to use to derive the name from.</param>
	/// <returns>The base name of the context.</returns>
	protected virtual async Task<string> OnGetContextBaseNameAsync(string newFileName, DateTime currentTime)
	{
		// Check explicit assignment of file name
		if (this.StorageHandlerConfiguration.StorageChangeEvent == StorageChangeEvent.ByTrigger)
		{
			if (string.IsNullOrEmpty(newFileName) && !string.IsNullOrEmpty(this.StorageHandlerConfiguration.FileName))
			{
				newFileName = this.StorageHandlerConfiguration.FileName;
			}

			if (!string.IsNullOrEmpty(newFileName))
			{
				return await this.FilePathFactory.FormatFileNameAsync(
					newFileName,
					this.StorageHandlerConfiguration.GetParameters()).ConfigureAwait(false);
			}
		}
		else
		{
			// Check for the custom '7-days' format
			if (this.StorageHandlerConfiguration.FileChangeTimeout.Days > 0)
			{
				if (this.StorageHandlerConfiguration.FileChangeTimeout.Days % 7 == 0)
				{
					return currentTime.ToWeekString();
				}
			}

			switch (this.StorageHandlerConfiguration.StorageChangeEvent)
			{
				case StorageChangeEvent.ByWeek:
					return currentTime.ToWeekString();

				case StorageChangeEvent.ByMonth:
					return currentTime.ToString("yyyy-MM");

				case StorageChangeEvent.ByYear:
					return currentTime.ToString("yyyy");

				case StorageChangeEvent.ByTimeSpan:
					currentTime = currentTime.GetCurrentEventTime(this.StorageHandlerConfiguration.FileChangeTimeout);
					break;

				case StorageChangeEvent.ByTrigger:
				case StorageChangeEvent.None:
					break;
			}
		}

		// Names for Timed, Never and ExecuteFunction without a name are the event time in a format
		// derived from the timeout.
		var dateTimeFormat = DateTimeExtensions.GetEventTimeFormat(this.StorageHandlerConfiguration.FileChangeTimeout);
		return currentTime.ToString(dateTimeFormat);
	}

	/// <summary>
	/// Formats the name of the context with the current time.
	/// </summary>
	/// <param name="newFileName">
	/// The explicitly assigned name of the context.
	/// </param>
	/// <param name="createNew">
	/// A flag that indicates whether a new context should be created or an existing context
	/// should be returned.
	/// </param>
	/// <param name="currentTime">
	/// The time that will be used to format the date/time portion of the context name.
	/// </param>
	/// <returns>
	/// The context name.
	/// </returns>
	protected virtual async Task<string> OnGetContextNameAsync(
		string newFileName,
		bool createNew = true,
		DateTime? currentTime = default)
	{
		var baseContextName = await this.OnGetContextBaseNameAsync(newFileName, currentTime ?? FastDateTime.Now).ConfigureAwait(false);
		if (createNew)
		{
			return await this.GetNewNumberedContextNameAsync(baseContextName).ConfigureAwait(false);
		}
		else
		{
			return await this.GetCurrentNumberedContextNameAsync(baseContextName).ConfigureAwait(false);
		}
	}

	public async Task OnValueChangedAsync(VariableValueChange<long> valueChange)
	{
		// Any non-zero trigger value starts a new file; zero does nothing, so the variable must be
		// reset before the next trigger.
		if (valueChange.Value != 0)
		{
			using var fileLock = await this.HistoricalFilesLock.LockAsync().ConfigureAwait(false);
			await this.ChangeFileAsync().ConfigureAwait(false);
		}
	}

	/// <summary>
	/// Called when the file time has exceeded.
	/// </summary>
	private async void OnFileTimeExceededCallback()
	{
		var fileLock = await this.HistoricalFilesLock.LockAsync().ConfigureAwait(false);
		try
		{
			await this.ChangeFileAsync().ConfigureAwait(false);
		}
		catch (Exception e)
		{
			RuntimeServerAsync<ProjectSystem, StorageManagerTraceGroups>.TraceSource.TraceException(
				StorageManagerTraceGroups.Context,
				$"Exception occurred while changing context (Storage handler: {this.Name}): {e}");
		}
		finally
		{
			fileLock.Dispose();
		}

		// Rescheduled after every attempt, including failed ones, so timed changes keep running.
		this.ScheduleFileTimeExceededEvent();
	}

	#endregion Internals

	#region StorageManagerHandlerBase overrides

	/// <summary>
	/// Closes the current file.
	/// </summary>
	protected override async Task OnChangingDirectoryAsync()
	{
		var currentTime = FastDateTime.Now;
		var curFile = this.currentFile;
		// The buffer is flushed into the old file before it is finalized, so no buffered entries
		// move to the new directory.
		if (curFile is IHistoricalFileStorage<TEntry> flushFileStorage)
		{
			await this.storageBuffer.FlushAsync(bes => flushFileStorage.SaveEntriesAsync(bes), true).ConfigureAwait(false);
			await curFile.FinalizeAsync(currentTime, null).ConfigureAwait(false);

			var fileDbEntry = await this.IndexFile.GetFileDbEntryByFilePathAsync(curFile.FilePath).ConfigureAwait(false);
			// Assumes the current file has an index entry; a missing entry throws here.
			fileDbEntry.Current = curFile.Current;
			fileDbEntry.End = curFile.FinalizedTimestamp;

			await this.IndexFile.UpdateFileDbEntryAsync(fileDbEntry).ConfigureAwait(false);
		}

		await base.OnChangingDirectoryAsync().ConfigureAwait(false);
	}

	protected override async Task<RemChangeDirectorySuccess> OnDirectoryChangedAsync()
	{
		await base.OnDirectoryChangedAsync().ConfigureAwait(false);

		// The current file is reopened or created in the new directory after the base class has
		// switched it.
		await this.InitializeCurrentFileAsync().ConfigureAwait(false);
		return RemChangeDirectorySuccess.Succeeded;
	}

	#endregion StorageManagerHandlerBase overrides

	#region CustomStorageHandler implementation

	/// <summary>
	/// Gets the configuration of the storage handler.
	/// </summary>
	public RemStorageHandlerConfiguration GetConfiguration() => new RemStorageHandlerConfiguration
	{
		AttachedParameters = this.StorageHandlerConfiguration.AttachedParameters
			.Select(p => p.ToRemParameter(null))
			.ToArray(),
		Directory = this.StorageHandlerConfiguration.Directory,
		StorageName = this.Name,
	};

	protected override string GetName() => this.StorageHandlerConfiguration.Name;

	protected override ILanguageServer GetLanguageServer() => this.objectService?.GetObject<ILanguageServer>();

	/// <summary>
	/// Called when the handler should be initialized.
	/// </summary>
	/// <param name="objectService">
	/// A reference to the <see cref="IObjectService"/>.
	/// </param>
	/// <param name="archiveConfiguration">The storage configuration for the storage-handler.</param>
	/// <returns>true if successful, otherwise false</returns>
	public async Task<bool> InitializeAsync(IObjectService objectService, IStorageHandlerConfiguration archiveConfiguration)
	{
		using var fileLock = await this.HistoricalFilesLock.LockAsync().ConfigureAwait(false);
		this.objectService = objectService;

		this.StorageHandlerManager = objectService.GetObject<IStorageHandlerManager>();
		this.filePathFactory = objectService.GetObject<IFilePathFactory>();
		this.stateVariableConnectionManager = objectService.GetObject<IVariableConnectionManager>();

		// Throws InvalidCastException if the configuration is not a
		// HistoricalFileStorageHandlerConfiguration.
		this.StorageHandlerConfiguration = (HistoricalFileStorageHandlerConfiguration)archiveConfiguration;
		if (!this.StorageHandlerConfiguration.FileChangeTimeout.ValidateConfiguration(out var message))
		{
			RuntimeServerAsync<ProjectSystem, StorageManagerTraceGroups>.TraceSource.WriteLine(
				DebugTraceLevel.Error,
				StorageManagerTraceGroups.Initialize,
				$"Storage handler '{this.Name}' has invalid configuration 'FileChangeTimeout': {message}");
		}

		this.schedulerService = objectService.GetOrRegisterObject<ISchedulerService>(() => new SchedulerService());
		await this.InitialisePowerFailAsync(
			objectService.GetObject<IPowerFailureServer>()).ConfigureAwait(false);

		string directoryFullName;
		try
		{
			directoryFullName = this.FilePathFactory.GetAbsoluteDirectoryPath(
				this.Name,
				this.StorageHandlerConfiguration.Directory);
		}
		catch (Exception e)
		{
			RuntimeServerAsync<ProjectSystem, StorageManagerTraceGroups>.TraceSource.TraceError(
				StorageManagerTraceGroups.Initialize,
				$"Invalid directory configuration {this.StorageHandlerConfiguration.Directory} in {this.Name}. {e.Message}");
			return false;
		}

		var ret = await
			this.OnChangeDirectoryPathAsync(ServerSideConstants.UserInfo, default, directoryFullName).ConfigureAwait(false);
		if (ret != RemChangeDirectorySuccess.Succeeded)
		{
			RuntimeServerAsync<ProjectSystem, StorageManagerTraceGroups>.TraceSource.TraceError(
				StorageManagerTraceGroups.Initialize,
				$"Invalid directory configuration {this.StorageHandlerConfiguration.Directory} in {this.Name}. {ret}");
			return false;
		}

		this.OnInitialize(objectService);

		// The buffer is set up only after the directory is valid; returning false earlier leaves
		// it uninitialized.
		this.storageBuffer.Initialize(this.StorageHandlerConfiguration, this.schedulerService);
		this.storageBuffer.FlushBufferedDataCallback = this.FlushBufferedDataAsyncCallback;

		try
		{
			// The index must exist before the current file is set up, since the latter reads and
			// writes index entries.
			await this.InitializeIndexFileAsync().ConfigureAwait(false);
			await this.InitializeCurrentFileAsync().ConfigureAwait(false);
			return true;
		}
		catch (Exception e)
		{
			RuntimeServerAsync<ProjectSystem, StorageManagerTraceGroups>.TraceSource.TraceError(
				StorageManagerTraceGroups.Initialize,
				$"Failed to initialize current file {this.DirectoryFullName} in {this.Name}. {e}");
			return false;
		}
	}

	/// <summary>
	/// Flushes buffered data.
	/// </summary>
	private async Task FlushBufferedDataAsyncCallback(TEntry[] entries)
	{
		// entries?.Length == 0 is false for null, so a null array still reaches the flush.
		if (entries?.Length == 0)
		{
			return;
		}

		using var fileLock = await this.HistoricalFilesLock.LockAsync().ConfigureAwait(false);
		await this.OnFlushBufferedDataAsync(entries).ConfigureAwait(false);
	}

	/// <summary>
	/// Flushes buffered data.
	/// </summary>
	protected virtual async Task OnFlushBufferedDataAsync(TEntry[] entries)
	{
		if ((await this.OnGetCurrentFileAsync().ConfigureAwait(false)) is IHistoricalFileStorage<TEntry> fileStorage)
		{
			await fileStorage.SaveEntriesAsync(entries).ConfigureAwait(false);
		}
		else
		{
			RuntimeServerAsync<ProjectSystem, StorageManagerTraceGroups>.TraceSource.TraceInformation(
				StorageManagerTraceGroups.SaveEntry,
				$" No current file available. Unable to save {typeof(TEntry)} entries.");
			return;
		}

		if (this.StorageHandlerConfiguration.MaximumEntriesPerFile > 0)
		{
			// The file is changed after saving once the highest HistoricalId in the batch reaches
			// the limit, so a file may exceed MaximumEntriesPerFile by up to one batch.
			var lastId = entries.Max(entry => entry.HistoricalId);

			if (lastId >= this.StorageHandlerConfiguration.MaximumEntriesPerFile)
			{
				await this.ChangeFileAsync().ConfigureAwait(false);
			}
		}
	}

	protected virtual void OnInitialize(IObjectService objectService) { }

	protected override IFilePathFactory GetIFilePathFactory() => this.filePathFactory;

	/// <summary>
	/// Starts the handler.
	/// </summary>
	public async Task StartAsync()
	{
		using var fileLock = await this.HistoricalFilesLock.LockAsync().ConfigureAwait(false);
		await this.OnStartAsync().ConfigureAwait(false);
	}

	/// <summary>
	/// Starts the handler.
	/// </summary>
	protected virtual async Task OnStartAsync()
	{
		await this.storageBuffer.StartAsync().ConfigureAwait(false);

		// Trigger variables are only attached for the Never and ExecuteFunction modes; all other
		// modes are timer driven.
		if (this.StorageHandlerConfiguration.StorageChangeEvent == StorageChangeEvent.None ||
			this.StorageHandlerConfiguration.StorageChangeEvent == StorageChangeEvent.ByTrigger)
		{
			if (!string.IsNullOrEmpty(this.StorageHandlerConfiguration.NewFileTriggerVariableFullName))
			{
				Guard.ThrowIfReferenceNull("this.stateVariableConnectionManager", this.stateVariableConnectionManager);

				var newFileTriggerVariableHandle = await ValueChangeCallbackHandler
					.AddStateConnectionAsync(
					this.stateVariableConnectionManager,
					this.StorageHandlerConfiguration.NewFileTriggerVariableFullName,
					(v) =>
					{
						// The callback returns at once; the file change runs in the background and
						// its errors are handled by HandleErrors.
						this.OnValueChangedAsync(v).HandleErrors();
						return Task.CompletedTask;
					})
					.ConfigureAwait(false);
				this.newFileTriggerVariableHandle = newFileTriggerVariableHandle;
				if (!(this.newFileTriggerVariableHandle?.IsValid ?? false))
				{
					this.newFileTriggerVariableHandle = null;
					DebugTrace.WriteLine(
						DebugTraceLevel.Error,
						RuntimeTraceGroupNames.FileManager,
						$"Could not attach file change trigger variable '"
						+ this.StorageHandlerConfiguration.NewFileTriggerVariableFullName + "'. (Storage handler: " + this.Name + ")");
				}
			}
		}
		else
		{
			this.ScheduleFileTimeExceededEvent();
		}
	}

	private void ScheduleFileTimeExceededEvent()
	{
		var nextFileChangeEventTime = this.GetNextFileChangeEventTime(FastDateTime.Now);
		if (nextFileChangeEventTime.HasValue)
		{
			this.scheduleEvent = this.schedulerService?.AddEvent(nextFileChangeEventTime.Value, this.OnFileTimeExceededCallback);
		}
	}

	/// <summary>
	/// Stops the handler.
	/// </summary>
	public Task StopAsync() => this.OnStopAsync();

	/// <summary>
	/// Stops the handler.
	/// </summary>
	protected virtual async Task OnStopAsync()
	{
		try
		{
			// The field is cleared before removal so that a concurrent reschedule is not lost;
			// removal errors are ignored so stopping always flushes the buffer.
			var currentScheduleEvent = this.scheduleEvent;
			this.scheduleEvent = null;
			if (currentScheduleEvent is not null)
			{
				this.schedulerService.RemoveEvent(currentScheduleEvent);
			}
		}
		catch { }

		// The buffer is stopped before the trigger is released, so a trigger may still arrive
		// while the final entries are written.
		await this.storageBuffer.StopAsync(true).ConfigureAwait(false);
		if (this.newFileTriggerVariableHandle?.IsValid ?? false)
		{
			await this.newFileTriggerVariableHandle.ReleaseConnectionAsync().ConfigureAwait(false);
		}
	}

	#endregion CustomStorageHandler implementation

	#region INotificationAwareHistoricalStorageHandler implementation

	/// <summary>
	/// Posts a historical entry to the storage handler
	/// Must override for each entry type. This is a special case to accommodate the custom entry type
	/// </summary>
	/// <param name="entry">
	/// The entry to save
	/// </param>
	/// <returns>
	/// A <see cref="Task"/> that represents the asynchronous operation.
	/// </returns>
	public Task PostEntryAsync(TEntry entry) => this.storageBuffer.AddEntryAsync(entry, null);

	/// <summary>
	/// Gets the names of the available files.
	/// </summary>
	/// <param name="directoryFullName">
	/// The path to the directory to search for files.
	/// </param>
	/// <returns>
	/// A collection containing the names of the available files.
	/// </returns>
	protected override async Task<string[]> OnGetFileNamesAsync(string directoryFullName) =>
		(await this.IndexFile.GetFileDbEntriesAsync().ConfigureAwait(false)).Select(f => f.Name).ToArray();

	/// <summary>
	/// Adds a new entry to the storage. If the underlying storage mechanism does not support interactive writing,
	/// the entry is added to a buffer with the next write afterwards (that's the classic behavior with the CSV based
	/// handlers).
	/// </summary>
	/// <param name="entry">The value to write.</param>
	public async Task<bool> WriteEntryAsync(TEntry entry)
	{
		// Continuations run asynchronously so a waiting writer never resumes inside the buffer's
		// flush.
		var entryWrittenCompletionSource = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
		await this.storageBuffer.AddEntryAsync(entry, entryWrittenCompletionSource).ConfigureAwait(false);
		// Completes only when the buffer reports the entry written, unlike PostEntryAsync which
		// returns after buffering.
		return await entryWrittenCompletionSource.Task.ConfigureAwait(false);
	}

	#endregion INotificationAwareHistoricalStorageHandler implementation

	#region Internals that are properly put somewhere else

	protected IDictionary<string, object> GetCurrentFileFilterDataSet()
	{
		var dataSet = new Dictionary<string, object>();

		var columnKey = HistoricalFileColumns.FileName;
		dataSet.Add(columnKey.ToString(), this.currentFile.Name);

		columnKey = HistoricalFileColumns.Start;
		dataSet.Add(columnKey.ToString(), this.currentFile.Timestamp.ToUniversalTime());

		columnKey = HistoricalFileColumns.End;
		// An open file has no end time, so MaxValue lets end-time filters treat it as still
		// running.
		dataSet.Add(
			columnKey.ToString(),
			this.currentFile.FinalizedTimestamp is null
				? DateTimeOffset.MaxValue
				: this.currentFile.FinalizedTimestamp.Value.ToUniversalTime());

		return dataSet;
	}

	private async Task AddBufferedEntriesToPublisherAsync(
		ObservablePublisher<IEnumerable<TRemEntry>> entriesList,
		IClause[] dataFilter,
		string contextName,
		CancellationToken token)
	{
		var currentStorage = new RemStorage
		{
			StorageHandlerName = this.Name,
			Name = contextName,
			ServerName = this.ServerName,
		};

		var bufferedEntries = await this.storageBuffer.GetEntriesAsync().ConfigureAwait(false);
		var historicalEntries = this.OnSelectBufferedEntries(bufferedEntries, dataFilter, currentStorage);

		RuntimeServerAsync<ProjectSystem, StorageManagerTraceGroups>.TraceSource.TraceVerbose(
			StorageManagerTraceGroups.GetHistoricalEntries,
			$"Get historical entries from buffer (count {historicalEntries.Length} / buffer: {bufferedEntries.Length})");
		entriesList.OnNext(historicalEntries);
	}

	/// <summary>
	/// Adds the historical entries to the given publisher.
	/// </summary>
	/// <param name="entriesList">
	/// A publisher to add the file entries to.
	/// </param>
	/// <param name="count">
	/// The number of entries to add.
	/// </param>
	/// <param name="fileFilter">
	/// The filter applied to the files.
	/// </param>
	/// <param name="maximumData">
	/// The maximum number of entries to read from a file.
	/// </param>
	/// <param name="dataFilter">
	/// The filter applied to the entries.
	/// </param>
	/// <param name="token">
	/// A token to cancel the operation.
	/// </param>
	protected override async Task OnAddHistoricalEntriesToPublisherAsync(
		ObservablePublisher<IEnumerable<TRemEntry>> entriesList,
		int count,
		IClause[] fileFilter,
		int maximumData,
		IClause[] dataFilter,
		CancellationToken token)
	{
		// Without a current file, buffered entries are still published under an empty context
		// name.
		if (this.currentFile is null)
		{
			RuntimeServerAsync<ProjectSystem, StorageManagerTraceGroups>.TraceSource.TraceError(
				StorageManagerTraceGroups.GetHistoricalEntries,
				$"Unable to retrieve historical entries from currentFile:<null>");
			await this.AddBufferedEntriesToPublisherAsync(entriesList, dataFilter, string.Empty, token).ConfigureAwait(false);
			await base.OnAddHistoricalEntriesToPublisherAsync(entriesList, count, fileFilter, maximumData, dataFilter, token).ConfigureAwait(false);
			return;
		}

		// When the file filter excludes the current file, its buffered entries are skipped too,
		// since they belong to it.
		if (!fileFilter.ExecuteClauses(this.GetCurrentFileFilterDataSet()))
		{
			await base.OnAddHistoricalEntriesToPublisherAsync(entriesList, count, fileFilter, maximumData, dataFilter, token).ConfigureAwait(false);
			return;
		}

		// Buffered, not yet written entries are published before the file content, then the older
		// files follow from the base class.
		await this.AddBufferedEntriesToPublisherAsync(entriesList, dataFilter, this.currentFile.Name, token).ConfigureAwait(false);

		var remEntries = await this.OnGetInternalEntriesFromFileAsync(this.currentFile, maximumData, dataFilter).ConfigureAwait(false);

		RuntimeServerAsync<ProjectSystem, StorageManagerTraceGroups>.TraceSource.TraceVerbose(
			StorageManagerTraceGroups.GetHistoricalEntries,
			$"Get historical entries from currentFile (count: {remEntries.Length})");
		entriesList.OnNext(remEntries);
		await base.OnAddHistoricalEntriesToPublisherAsync(entriesList, count, fileFilter, maximumData, dataFilter, token).ConfigureAwait(false);
	}

	#endregion Internals that are properly put somewhere else
}
