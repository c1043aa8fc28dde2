using System;
using System.Threading;
using System.Threading.Tasks;
using RaldeRen.Runtime.StorageServer;

namespace RaldeRen.Runtime.TrendServer
{
   /// <summary>
   /// ITrendDataRecording interface defines all methods to record values in trend.
   /// </summary>
   public interface ITrendDataRecording : IServerWithStorageHandler
   {
      /// <summary>
      /// Asynchronysly starts the archive.
      /// </summary>
      /// <param name="user">The user.</param>
      /// <param name="archiveName">Archive name</param>
      /// <returns>Returns true if archive was succesfully started.</returns>
      Task<bool> StartArchiveAsync( ExecutingUserInfo user, string archiveName );

      /// <summary>
      /// Asynchronously stops the archive.
      /// </summary>
      /// <param name="user">The user.</param>
      /// <param name="archiveName">Name of the archive.</param>
      /// <returns>Returns true if archive was succesfully stopped.</returns>
      Task<bool> StopArchiveAsync( ExecutingUserInfo user, string archiveName );

      /// <summary>
      /// Delete the data of the archive from the storage implementation.
      /// </summary>
      /// <param name="create">The create.</param>
      /// <param name="archiveName">Name of the archive.</param>
      /// <returns>Returns true if archive was succesfully deleted.</returns>
      Task<bool> ResetArchiveAsync( ExecutingUserInfo create, string archiveName );

      /// <summary>
      /// Asynchronously records the trend sample.
      /// </summary>
      /// <param name="user">The user.</param>
      /// <param name="archiveName">Name of the archive.</param>
      /// <param name="trendNames">The trend names.</param>
      /// <returns>Returns the state of record operation</returns>
      Task<RemRecordTrendSampleResult> RecordTrendSampleAsync( ExecutingUserInfo user, string archiveName, string[] trendNames );

      /// <summary>
      /// Asynchronously stores the trend samples.
      /// </summary>
      /// <param name="user">The user.</param>
      /// <param name="archiveName">Name of the archive.</param>
      /// <param name="trendName">Name of the trend.</param>
      /// <param name="samples">The samples.</param>
      /// <returns>Returns the state of storing operation</returns>
      Task<RemStoreTrendSamplesSuccess> StoreTrendSamplesAsync( ExecutingUserInfo user, string archiveName, string trendName, RemStorableTrendSample[] samples );

      /// <summary>
      /// Asynchronously stores the trend samples of some trends with the same variable.
      /// </summary>
      /// <param name="user">The user.</param>
      /// <param name="variableName">Name of the variable.</param>
      /// <param name="samples">The samples.</param>
      Task<RemStoreTrendSamplesSuccess> StoreTrendSamplesByVariableAsync(ExecutingUserInfo user, string variableName, RemStorableTrendSample[] samples);

      /// <summary>
      /// Gets the trend data calculated.
      /// </summary>
      /// <param name="archiveName">Name of the archive.</param>
      /// <param name="trendNames">The trend names.</param>
      /// <param name="fileName">Name of the file.</param>
      /// <param name="xFrom">The x from.</param>
      /// <param name="xTo">The x to.</param>
      /// <param name="calculationCount">The calculation count.</param>
      /// <param name="cancellationToken">The cancellation token.</param>
      /// <returns>Returns samples of stored data</returns>
      Task<RemGetHistoricalTrendDataResult> GetTrendDataCalculatedAsync( string archiveName, string[] trendNames, string fileName, DateTime xFrom, DateTime xTo, int calculationCount, CancellationToken cancellationToken );

      /// <summary>
      /// Asynchronously sets the trend states of the online tends.
      /// </summary>
      /// <param name="clientId">The client identifier.</param>
      /// <param name="archiveName">Name of the archive.</param>
      /// <param name="trendNames">The trend names.</param>
      /// <param name="online">if set to <c>true</c> [online].</param>
      /// <returns>Returns the result.</returns>
      Task<RemSetTrendStateResult> SetTrendStateAsync(Guid clientId, string archiveName, string[] trendNames, bool online);

      /// <summary>
      /// Asynchronously registers the trend data recorded handler.
      /// </summary>
      /// <param name="clientId">The client id of the client calling the server.</param>
      /// <returns>Returns true, if the registration was succesful.</returns>
      Task<bool> RegisterTrendDataRecordedHandlerAsync(Guid clientId, Action<RemTrendDataChanges> trendDataChangesAction);

      /// <summary>
      /// Asynchronously unregisters the trend data recorded handler.
      /// </summary>
      /// <param name="clientId">The client id of the client calling the server.</param>
      /// <returns>Returns true, if the unregistration was succesful.</returns>
      Task<bool> UnregisterTrendDataRecordedHandlerAsync(Guid clientId);
   }
}
