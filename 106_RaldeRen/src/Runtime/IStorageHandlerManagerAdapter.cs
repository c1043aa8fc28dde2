namespace RaldeRen.Runtime
{
	using System;
	using System.Threading.Tasks;
	using RaldeRen.RemoteService;
	using RaldeRen.RuntimeManagement;

	/// <summary>
	/// Defines the adapter for the storage handling services.
	/// </summary>
	public interface IStorageHandlerManagerAdapter
	{
		/// <summary>
		/// Gets the StorageHandler names of the indicated server asynchronously.\n\n
		///
		/// If the storage handling service was shut down the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<string[]> GetStorageHandlerNamesAsync(RemClientInformation clientInfo, string serverName);

		/// <summary>
		/// Gets the current directory of the StorageHandler with the indicated name from the indicated server
		/// asynchronously.\n\n
		///
		/// If the storage handling service was shut down the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<string> GetCurrentDirectoryAsync(RemClientInformation clientInfo, string serverName, string storageHandlerName);

		/// <summary>
		/// Sets the current directory of the indicated StorageHandler of the indicated server asynchronously.
		///
		/// If the storage handling service was shut down the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<RemChangeDirectorySuccess> ChangeCurrentDirectoryAsync(RemClientInformation clientInfo, string serverName, string storageHandlerName, string newDirectory);

		/// <summary>
		/// Gets an array of all storage names in the indicated server asynchronously.\n\n
		///
		/// If the storage handling service was shut down the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<string[]> GetStorageNamesAsync(RemClientInformation clientInfo, string serverName, string storageHandlerName);

		/// <summary>
		/// Returns whether the indicated storage exists in the indicated server asynchronously.\n\n
		///
		/// If the storage handling service was shut down the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<bool> StorageExistsAsync(RemClientInformation clientInfo, string serverName, string storageHandlerName, string storageName);

		/// <summary>
		/// Deletes the indicated archive from the indicated server asynchronously. All uncommitted data is lost.\n\n
		///
		/// If the storage handling service was shut down the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<RemDeleteStorageSuccess> DeleteStorageAsync(RemClientInformation clientInfo, string serverName, string storageHandlerName, string storageName);

		/// <summary>
		/// Renames the indicated archive of the indicated server asynchronously.
		///
		/// If the storage handling service was shut down the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<RemRenameStorageSuccess> RenameStorageAsync(RemClientInformation clientInfo, string serverName, string storageHandlerName, string storageName, string newStorageName);

		/// <summary>
		/// Copies the indicated storage area to the indicated target directory of the server asynchronously.
		///
		/// If the storage handling service was shut down the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<RemBackupStorageSuccess> BackupStorageAsync(RemClientInformation clientInfo, string serverName, string storageHandlerName, string storageName, string newStorageName, string targetDirectory, bool overwriteTarget, bool removeSource);

		/// <summary>
		/// Restores the indicated storage area from the indicated target directory of the server to the
		/// appropriate directory of the server asynchronously.
		///
		/// If the storage handling service was shut down the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<RemRestoreStorageSuccess> RestoreStorageAsync(RemClientInformation clientInfo, string serverName, string storageHandlerName, string storageName, string newStorageName, string sourceDirectory, bool removeSource);

		/// <summary>
		/// Gets details about an storage on an server asynchronously.\n\n
		///
		/// If the storage handling service was shut down the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<RemStorageInfo> GetStorageInfoAsync(RemClientInformation clientInfo, string serverName, string storageHandlerName, string storageName);

		/// <summary>
		/// Gets the directory of the historical storages of the specified server asynchronously.
		///
		/// If the storage handling service was shut down the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<string> GetHistoricalDirectoryAsync(RemClientInformation clientInfo, string serverName, string storageHandlerName);

		/// <summary>
		/// Sets the directory of the historical storages for the specified server asynchronously.
		///
		/// If the storage handling service was shut down the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<RemChangeDirectorySuccess> ChangeHistoricalDirectoryAsync(RemClientInformation clientInfo, string serverName, string storageHandlerName, string newDirectory);

		/// <summary>
		/// Returns the name of the current storage of the given server asynchronously.
		/// The name may differ from the file name.
		/// If there is no current storage, String.Empty is returned.
		///
		/// If the storage handling service was shut down the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<string> GetCurrentStorageNameAsync(RemClientInformation clientInfo, string serverName, string storageHandlerName);

		/// <summary>
		/// Closes the current storage and opens a new one asynchronously.
		/// Files are located by their file system names.
		/// </summary>
		/// <param name="clientInfo">
		/// Application and user.
		/// </param>
		/// <param name="serverName">
		/// Name of the server to work on.
		/// </param>
		/// <param name="storageHandlerName">
		/// Name of the storage handler to use.
		/// </param>
		/// <param name="fileName">
		/// File system name of the new current storage. It is allowed to be empty or a wildcard.
		/// </param>
		/// <param name="historicalName">
		/// File system name of the archive of the old current storage.
		/// It is allowed to be empty or a wildcard.
		/// </param>
		/// <returns>
		/// Success of the operation.
		/// </returns>
		Task<RemStartNewStorageSuccess> StartNewStorageAsync(RemClientInformation clientInfo, string serverName, string storageHandlerName, string fileName, string historicalName);

		/// <summary>
		/// Notifies that either a new storage has been opened or the current storage has been closed.
		/// </summary>
		event EventHandler<RemStorageChangedEventArgs> StorageChanged;
	}
}
