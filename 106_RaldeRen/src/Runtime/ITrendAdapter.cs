namespace RaldeRen.Runtime
{
	using System;
	using System.Threading.Tasks;
	using RaldeRen.RemoteService;
	using RaldeRen.RuntimeManagement;

	/// <summary>
	/// Defines the adapter for the trend service.
	/// </summary>
	public interface ITrendAdapter
	{
		/// <summary>
		/// Adds a note to the specified archive asynchronously, indicating information about the archive.
		///
		/// If the trend service was shut down the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<int> AddArchiveNoteAsync(RemClientInformation clientInfo, string strArchive, string strFile, object xStamp, string strNote);

		/// <summary>
		/// Removes the specified note from the specified archive and the specified file from the specified server
		/// asynchronously.
		///
		/// If the trend service was shut down the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<bool> RemoveArchiveNoteAsync(RemClientInformation clientInfo, string strArchive, string strFile, int noteId);

		/// <summary>
		/// Modifies the text of the given note on the specified server from the specified archive
		/// and the specified file asynchronously.
		///
		/// If the trend service was shut down the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<bool> ChangeArchiveNoteAsync(RemClientInformation clientInfo, string strArchive, string strFile, int noteId, string strNote);

		/// <summary>
		/// Adds a trend to the specified server and specified archive asynchronously.\n
		/// When adding a trend with the name of an existing trend, the previous trend will be overwritten
		/// and the previously stored samples will be removed.\n
		/// It is possible to set the X range properties when adding trends by specifying values
		/// in the xLast and/or nVisible fields of the RemTrendParams structure.
		///
		/// If the trend service was shut down the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<bool> AddTrendAsync(RemClientInformation clientInfo, string strArchive, RemTrendDef properties, bool bSaveSettings);

		/// <summary>
		/// Deletes the specified trend on the specified server of the specified archive asynchronously.
		///
		/// If the trend service was shut down the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<bool> RemoveTrendAsync(RemClientInformation clientInfo, string strArchive, string trendName);

		/// <summary>
		/// Deletes the specified entry of the specified section from the specified archive and the specified
		/// file of the specified server asynchronously. If both strSection and strEntry are Null or empty, the command
		/// has no effect.
		///
		/// If the trend service was shut down the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<bool> RemoveArchiveConfigEntryAsync(RemClientInformation clientInfo, string strArchive, string strFile, string strSection, string strEntry);

		/// <summary>
		/// Deletes the specified section from the specified archive and the specified file of the specified server
		/// asynchronously. If strSection is Null or empty, the command has no effect.
		///
		/// If the trend service was shut down the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<bool> RemoveArchiveConfigSectionAsync(RemClientInformation clientInfo, string strArchive, string strFile, string strSection);

		/// <summary>
		/// Gets the entries of the specified section from the specified archive and the specified file
		/// of the specified server asynchronously.
		///
		/// If the trend service was shut down the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<RemArchiveConfigEntry[]> GetArchiveConfigEntriesAsync(RemClientInformation clientInfo, string archive, string fileName, string section);

		/// <summary>
		/// Gets the available sections of the specified archive and the specified file of the specified server
		/// asynchronously.
		///
		/// If the trend service was shut down the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<string[]> GetArchiveConfigSectionsAsync(RemClientInformation clientInfo, string strArchive, string strFile);

		/// <summary>
		/// Gets the current value of the indicated entry in the specified section from the specifed archive and the specified file of the specified server
		/// asynchronously. Returns the default value if no entry with the indicated name/section exists.
		///
		/// If the trend service was shut down the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<object> ReadArchiveConfigEntryAsync(RemClientInformation clientInfo, string strArchive, string strFile, string strSection, string strEntry, object DefaultValue);

		/// <summary>
		/// Invokes the write of a configuration entry of the specified section for the specified
		/// archive and the specified file of the specified server asynchronously.\n\n
		///
		/// If the trend service was shut down the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<bool> WriteArchiveConfigEntryAsync(RemClientInformation clientInfo, string strArchive, string strFile, string strSection, string strEntry, object Value);

		/// <summary>
		/// Gets the names of the available archive files from the specified archive of the specified server
		/// asynchronously.\n\n
		///
		/// If the trend service was shut down the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<string[]> GetArchiveFilesAsync(RemClientInformation clientInfo, string strArchive);

		/// <summary>
		/// Gets an array of names of the currently available archives from the specified server asynchronously.\n\n
		///
		/// If the trend service was shut down the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<string[]> GetArchivesAsync(RemClientInformation clientInfo);

		/// <summary>
		/// Gets the names of the available trends in the specified archive from the specified server
		/// asynchronously.
		///
		/// If the trend service was shut down the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<string[]> GetTrendsAsync(RemClientInformation clientInfo, string strArchive);

		/// <summary>
		/// Gets the path of the backup files for the specified archive of the specified server
		/// asynchronously.\n\n
		///
		/// If the trend service was shut down the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<string> GetArchiveBackUpPathAsync(RemClientInformation clientInfo, string strArchive);

		/// <summary>
		/// Gets the X range of the indicated file in the specified archive of the specified server asynchronously.
		///
		/// If the trend service was shut down the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<RemArchiveFileXRange> GetArchiveFileXRangeAsync(RemClientInformation clientInfo, string strArchive, string strFile);

		/// <summary>
		/// Gets the persisted properties of the indicated archive of the specified server asynchronously.\n\n
		///
		/// If the trend service was shut down the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<RemArchiveProps> GetArchivePropertiesAsync(RemClientInformation clientInfo, string strArchive);

		/// <summary>
		/// Gets the notes in the indicated archive of the indicated server asynchronously.
		///
		/// If the trend service was shut down the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<RemArchiveNote[]> GetArchiveNotesAsync(RemClientInformation clientInfo, string strArchive, RemClause[] filter);

		/// <summary>
		/// Gets the path to the specified archive of the specified server asynchronously.\n\n
		///
		/// If the trend service was shut down the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<string> GetArchivePathAsync(RemClientInformation clientInfo, string strArchive);

		/// <summary>
		/// Gets the current file in the specified archive from the specified server asynchronously.\n\n
		///
		/// If the trend service was shut down the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<string> GetCurrentArchiveFileAsync(RemClientInformation clientInfo, string strArchive);

		/// <summary>
		/// Gets parameters that describe the appearance of the specified trend from the specified archive
		/// of the specified server asynchronously.\n\n
		///
		/// If the trend service was shut down the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<RemTrendDisplayProps> GetTrendDisplayParamsAsync(RemClientInformation clientInfo, string strArchive, string strTrend);

		/// <summary>
		/// Gets parameters describing the persisted information of the indicated trend
		/// from the indicated archive of the indicated server asynchronously.\n\n
		///
		/// If the trend service was shut down the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<RemTrendProps> GetTrendInfoAsync(RemClientInformation clientInfo, string strArchive, string strTrend);

		/// <summary>
		/// Triggers the recording of a sample for the specified channels from the specified archive of the specified
		/// server asynchronously.\n
		/// The timestamps of each of the sample points are the current time of the runtime.\n\n
		///
		/// If the trend service was shut down the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<bool> RecordTrendSampleAsync(RemClientInformation clientInfo, string strArchive, string[] strTrends);

		/// <summary>
		/// Resets the specified archive of the specified server asynchronously.\n
		/// This kills the latest uncommitted data to a file, but leaves the configuration and file index intact.\n\n
		///
		/// If the trend service was shut down the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<bool> ResetArchiveAsync(RemClientInformation clientInfo, string strArchive);

		/// <summary>
		/// Sets the path of the backup files for the specified archive of the specified server asynchronously.
		///
		/// If the trend service was shut down the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<bool> SetArchiveBackUpPathAsync(RemClientInformation clientInfo, string strArchive, string strNewPath);

		/// <summary>
		/// Sets the path of the specified archive of the specified server asynchronously.
		///
		/// If the trend service was shut down the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<bool> SetArchivePathAsync(RemClientInformation clientInfo, string strArchive, string strNewPath);

		/// <summary>
		/// Sets the scan time of the specified archive of the specified server asynchronously, describing the
		/// rate, in milliseconds, at which the archive is checked for archiving.
		///
		/// If the trend service was shut down the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<bool> SetArchiveScantimeAsync(RemClientInformation clientInfo, string strArchive, int nScantime, bool bSaveSettings);

		/// <summary>
		/// Sets the current file in the specified archive of the specified server asynchronously.
		///
		/// If the trend service was shut down the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<bool> SetNextArchiveFileAsync(RemClientInformation clientInfo, string strArchive, string strFile);

		/// <summary>
		/// Sets the properties with which the indicated trend is displayed of the indicated archive
		/// for the indicated server asynchronously.
		///
		/// If the trend service was shut down the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<bool> SetTrendDisplayParamsAsync(RemClientInformation clientInfo, string strArchive, string strTrend, RemTrendDisplayProps Properties, bool bSaveSettings);

		/// <summary>
		/// Sets the specified trends of the specified archive of the specified server active or non active
		/// recording asynchronously. Inactive channels are not checked for new samples during archive processing.
		/// Nevertheless they can be recorded by <code>RecordTrendSampleAsync</code>.
		///
		/// If the trend service was shut down the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<bool> SetTrendStateAsync(RemClientInformation clientInfo, string strArchive, string[] strTrends, bool bOnline);

		/// <summary>
		/// Starts the specified archive on the specified server asynchronously, e.g. after
		/// <see cref="StopArchiveAsync"/>.
		///
		/// If the trend service was shut down the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<bool> StartArchiveAsync(RemClientInformation clientInfo, string strArchive);

		/// <summary>
		/// Stops the specified archive on the specified server without deliberate turning off the archive
		/// asynchronously. This is useful in cases where a machine is sent to sleep or hibernate and the
		/// scan needs to be brought to a halt temporarily.
		///
		/// If the trend service was shut down the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<bool> StopArchiveAsync(RemClientInformation clientInfo, string strArchive);

		/// <summary>
		/// Stores a range of trend samples on the specified server of the specified archive for the specified trend
		/// to the current file asynchronously.\n\n
		///
		/// If the trend service was shut down the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<bool> StoreTrendSamplesAsync(RemClientInformation clientInfo, string strArchive, string strTrend, object[] XValues, object[] YValues);

		/// <summary>
		/// Stores a range of variable samples on the specified server of the specified archive to the current file asynchronously.
		/// Requires the channel to offer variablename property.\n\n
		///
		/// If the trend service was shut down the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<bool> StoreTrendSamplesOfVariableAsync(RemClientInformation clientInfo, string strItem, object[] XValues, object[] YValues);

		/// <summary>
		/// Refresh the file index of an archive. This is done with the lock of the archive.
		///
		/// If the trend service was shut down the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<RemRefreshArchiveIndexResult> RefreshArchiveIndexAsync(RemClientInformation clientInfo, string archiveName);

		/// <summary>
		/// Retrieves archived data for the specified channels in the specified archive from a specific archive file
		/// within the specified X range asynchronously.
		///
		/// If the trend service was shut down the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<RemGetHistoricalTrendDataResult> GetHistoricalTrendDataAsync(RemClientInformation clientInfostring, string strArchive, string[] strTrends, string strFile, object xFrom, object xTo, int nMaxSamples);

		/// <summary>
		/// The event is triggered when a specified archive file has been changed.
		/// </summary>
		event EventHandler<RemArchiveFileChangedEventArgs> ArchiveFileChanged;

		/// <summary>
		/// Registers a handler that is called when trend data has been recorded.
		/// </summary>
		void RegisterTrendDataRecordedHandler(RemClientInformation clientInfo, Action<RemTrendDataChanges> trendDataRecordedAction);

		/// <summary>
		/// Unregisters a previously registered handler.
		/// </summary>
		void UnregisterTrendDataRecordedHandler(RemClientInformation clientInfo);
	}
}
