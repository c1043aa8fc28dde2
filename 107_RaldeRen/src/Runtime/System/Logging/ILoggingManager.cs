/*
 * Contract for the logging subsystem. It lists and fetches categories and events, raises events
 * when they are modified, reads historical entries as a collection or as a stream, and writes one
 * entry through LogAsync. Unlike the alarm or trend manager interfaces, it does not extend
 * ISystemManager.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RaldeRen.Communication.NetCommand;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.System;

namespace RaldeRen.Runtime.System.Logging
{
  public interface ILoggingManager
  {
    event EventHandler<RemLoggingEventsModifiedEventArgs> LoggingEventsModified;
    event EventHandler<RemLoggingCategoryModifiedEventArgs> LoggingCategoryModified;

    Task<string[]> GetLogCategoryFullNamesAsync();
    Task<string[]> GetLogEventNamesAsync(string categoryFullName);
    Task<RemLoggingCategoryDefinition[]> GetFlattenLogCategoriesAsync();
    Task<RemLoggingCategory> GetLogCategoryAsync(string categoryFullName);
    Task<RemLoggingEvent[]> GetLogEventsAsync(string categoryFullName);
    Task<RemLoggingEvent> GetLogEventAsync(string eventFullName);
    Task<RemLoggingEvent[]> GetLogEventsAsync(IEnumerable<string> eventFullNames);

    Task<IEnumerable<HistoricalLoggingEntry>> GetHistoricalLoggingEntriesAsync(HistoricalLoggingFilter filter);
    /// <summary>
    /// Runs the same query, selected by an array of RemClause instead of a HistoricalLoggingFilter;
    /// the streaming variant takes that same array.
    /// </summary>
    Task<IEnumerable<HistoricalLoggingEntry>> GetHistoricalLoggingEntriesAsync(RaldeRen.RemoteService.RemClause[] filter);

    Task<IReadOnlyStream<HistoricalLoggingEntry>> GetHistoricalLoggingEntriesStreamAsync(RaldeRen.RemoteService.RemClause[] filter);

    Task<RemLogSuccess> LogAsync(string categoryName, string eventName, string logText);
  }
}
