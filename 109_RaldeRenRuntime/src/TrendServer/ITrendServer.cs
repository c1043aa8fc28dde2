namespace RaldeRen.Runtime.TrendServer
{
   using System;
   using System.Threading.Tasks;
   using RaldeRen.Runtime.Internals;
   using RaldeRen.RuntimeManagement.Diagnostics;

   /// <summary>
   /// ITrendServer interface defines all methods of TrendServer.
   /// </summary>
   public interface ITrendServer
   {
      /// <summary>
      /// Asynchronously gets the archive names.
      /// </summary>
      /// <returns>Returns all names of archives of current runtime system.</returns>
      Task<string[]> GetArchiveNamesAsync();

      /// <summary>
      /// Asynchronously gets the archive definitions.
      /// </summary>
      /// <param name="archiveNames">The archive names.</param>
      /// <returns>Returns all archive definitions of archives in <code>archiveNames</code></returns>
      Task<RemArchiveDefinition[]> GetArchiveDefinitionsAsync( string[] archiveNames );

      /// <summary>
      /// Asynchronously sets the archive scan time.
      /// </summary>
      /// <param name="user">The user.</param>
      /// <param name="archiveName">The name of the archive, which scan time should be set.</param>
      /// <param name="scanTime">The new scan time.</param>
      /// <param name="saveChanges">if set to <c>true</c> the changes should be persisted.</param>
      /// <returns>Returns if set was succesful.</returns>
      Task<bool> SetArchiveScanTimeAsync( ExecutingUserInfo user, string archiveName, int scanTime, bool saveChanges );

      /// <summary>
      /// Asynchronously gets the trend definitions of archive <code>archiveName</code>
      /// </summary>
      /// <param name="archiveName">Name of the archive.</param>
      /// <param name="trendNames">The trend names which are to be obtained.</param>
      /// <returns>Returns trend definitions of the given names</returns>
      Task<RemTrendDefinition[]> GetTrendDefinitionsAsync( string archiveName, string[] trendNames );

      /// <summary>
      /// Asynchronously adds a trend to archive.
      /// </summary>
      /// <param name="user">The user.</param>
      /// <param name="archiveName">The name of the archive, which a new trend should be added.</param>
      /// <param name="trendDefinition">The trend definition of the new trend</param>
      /// <param name="saveChanges">if true the changes should be persisted</param>
      /// <returns>Returns the status of the success.</returns>
      Task<RemAddTrendSuccess> AddTrendAsync( ExecutingUserInfo user, string archiveName, RemTrendDefinition trendDefinition, bool saveChanges );

      /// <summary>
      /// Asynchronously deletes the trend.
      /// </summary>
      /// <param name="user">The user.</param>
      /// <param name="archiveName">The name of the archive, which a trend to be deleted.</param>
      /// <param name="trendName">The name of the trend which should be deleted.</param>
      /// <returns>Returns the status of the success.</returns>
      Task<RemDeleteTrendSuccess> DeleteTrendAsync( ExecutingUserInfo user, string archiveName, string trendName );

      /// <summary>
      /// Asynchronously sets the trend display parameters.
      /// </summary>
      /// <param name="user">The user.</param>
      /// <param name="archiveName">Name of the archive.</param>
      /// <param name="trendName">Name of the trend.</param>
      /// <param name="parameters">The parameters.</param>
      /// <param name="saveChanges">if true the changes should be persisted</param>
      /// <returns>Returns the status of the success.</returns>
      Task<RemSetTrendDisplayParamsSuccess> SetTrendDisplayParamsAsync( ExecutingUserInfo user, string archiveName, string trendName, RemoteService.RemParameter[] parameters, bool saveChanges );

      /// <summary>
      /// Asynchronously registers the trend system configuration changed handler.
      /// </summary>
      /// <param name="trendSystemConfigurationChangedAction">The trend system configuration changed action.</param>
      /// <returns>Returns true if the request was successful.</returns>
      Task<bool> RegisterTrendSystemConfigurationChangedHandlerAsync( Guid clientId, Action<RemTrendSystemConfigurationChanges> trendSystemConfigurationChangedAction );

      /// <summary>
      /// Asynchronously unregisters the trend system configuration changed handler.
      /// </summary>
      /// <returns>Returns true if the request was successful.</returns>
      Task<bool> UnregisterTrendSystemConfigurationChangedHandlerAsync( Guid clientId );
   }

   /// <summary>
   /// The result of adding a new trend.
   /// </summary>
   public enum RemAddTrendSuccess
   {
      /// <summary>
      /// The trend was added successfully.
      /// </summary>
      Succeeded,

      /// <summary>
      /// The archive name is invalid.
      /// </summary>
      UnknownArchive,

      /// <summary>
      /// There is already a trend with the given name.
      /// </summary>
      DuplicateTrendName,

      /// <summary>
      /// Adding a new trend failed.
      /// </summary>
      Failed
   }

   /// <summary>
   /// Flags for TrendSystemTraceGroups.
   /// </summary>
   [Flags]
   public enum TrendSystemTraceGroups : uint
   {
      /// <summary>
      /// Trace group values reuse the runtime-wide system trace group bits, so enabling a group
      /// here sets the same bit as the shared mask.
      /// </summary>
      Initialization = RuntimeSystemTraceGroupMask.SystemTraceGroup1,

      /// <summary>
      /// Group numbers are not contiguous; each member maps to one fixed shared bit, so members can
      /// be combined as flags.
      /// </summary>
      CreateArchive = RuntimeSystemTraceGroupMask.SystemTraceGroup8,

      /// <summary>
      /// Configuration changes such as scan time, trend additions and display parameters fit under
      /// this group.
      /// </summary>
      Configuration = RuntimeSystemTraceGroupMask.SystemTraceGroup11,

      /// <summary>
      /// Events covers handler registration and notification of changes.
      /// </summary>
      Events = RuntimeSystemTraceGroupMask.SystemTraceGroup12,

      /// <summary>
      /// Storage covers writes through the storage handler.
      /// </summary>
      Storage = RuntimeSystemTraceGroupMask.SystemTraceGroup13,

      /// <summary>
      /// Recording covers sampling into archives.
      /// </summary>
      Recording = RuntimeSystemTraceGroupMask.SystemTraceGroup17,

      /// <summary>
      /// OnlineTrend covers the online state of trends set per client.
      /// </summary>
      OnlineTrend = RuntimeSystemTraceGroupMask.SystemTraceGroup18,

      /// <summary>
      /// Optimization keeps its own bit so it can be traced apart from recording.
      /// </summary>
      Optimization = RuntimeSystemTraceGroupMask.SystemTraceGroup19
   }
}
