/*
 * Sends recorded trend data to registered clients, each of which chooses per archive which trends
 * it receives online. A client registers a callback under its id, SetTrendState adds or removes
 * trend names for an archive, and Distribute passes each batch to every client handler. Each
 * handler filters the batch down to its registered trends and calls its callback only when
 * something remains.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using RaldeRen.Diagnostics;
using RaldeRen.ProjectFileModel;
using RaldeRen.Runtime.Internals;

namespace RaldeRen.Runtime.TrendServer
{
    internal class TrendDataDistributor
    {
        /// <summary>
        /// Keyed by client id; registration, state changes and distribution can run on different
        /// threads.
        /// </summary>
        private readonly ConcurrentDictionary<Guid, TrendDataChangesHandler> handlers
            = new ConcurrentDictionary<Guid, TrendDataChangesHandler>();

        /// <summary>
        /// Returns false if the client id is already registered; the existing handler is kept and
        /// the new action is dropped.
        /// </summary>
        public bool AddTrendDataRecordedHandler(Guid clientId, Action<RemTrendDataChanges> handlerAction)
        {
            return this.handlers.TryAdd(clientId, new TrendDataChangesHandler(handlerAction));
        }

        /// <summary>
        /// Checks run in order: a blank archive name, then an unknown client, then null trend
        /// names, each returning an empty result with its own code.
        /// </summary>
        public RemSetTrendStateResult SetTrendState(Guid clientId, string archiveName, string[] trendNames, bool online)
        {
            if (string.IsNullOrWhiteSpace(archiveName))
            {
                return new RemSetTrendStateResult {  Result = RemSetTrendArchiveSuccess.InvalidArchive, Results = Array.Empty<RemSetTrendStateSuccess>() };
            }

            if (!this.handlers.TryGetValue(clientId, out var trendChangesHandler))
            {
                return new RemSetTrendStateResult { Result = RemSetTrendArchiveSuccess.ClientNotRegistered, Results = Array.Empty<RemSetTrendStateSuccess>() };
            }

            if (trendNames == null)
            {
                return new RemSetTrendStateResult { Result = RemSetTrendArchiveSuccess.Failed, Results = Array.Empty<RemSetTrendStateSuccess>() };
            }

            // Online adds names to the client's set for the archive; otherwise they are removed
            // from it.
            var trendsSet = online == true
                ? trendChangesHandler.AddOnce(archiveName, trendNames)
                : trendChangesHandler.Remove(archiveName, trendNames);

            DebugTraceSourceExtensions.TraceVerbose(RuntimeServerAsync<TrendSystem, TrendSystemTraceGroups>.TraceSource, TrendSystemTraceGroups.Configuration, $"Trend state changed for client '{clientId}'. Online:{trendChangesHandler}");

            return trendsSet;
        }

        /// <summary>
        /// Every registered client receives the whole batch; each handler picks out its own trends.
        /// </summary>
        public void Distribute((string Archive, RemTrendData[] Data)[] archivesTrendsData)
        {
            foreach (var handler in this.handlers.Values)
            {
                handler.Distribute(archivesTrendsData);
            }
        }

        public bool RemoveTrendDataRecordedHandler(Guid clientId)
        {
            return this.handlers.TryRemove(clientId, out _);
        }

        /// <summary>
        /// Holds one client's callback and its online trend names per archive.
        /// </summary>
        private class TrendDataChangesHandler
        {
            private readonly Action<RemTrendDataChanges> changeHandler;
            private readonly ConcurrentDictionary<string, string[]> registeredTrends = new ConcurrentDictionary<string, string[]>();

            public TrendDataChangesHandler(Action<RemTrendDataChanges> changeHandler)
            {
                this.changeHandler = changeHandler;
            }

            /// <summary>
            /// An empty name array changes nothing. Otherwise names are merged without duplicates:
            /// registered {A,B} plus {B,C} gives {A,B,C}.
            /// </summary>
            public RemSetTrendStateResult AddOnce(string archiveName, string[] trendNames)
            {
                if (trendNames.Any())
                {
                    this.registeredTrends.AddOrUpdate(
                        archiveName,
                        _ => trendNames,
                        (s, currentOnlineTrends) => currentOnlineTrends.Concat(trendNames).Distinct().ToArray());
                }

                return new RemSetTrendStateResult();
            }

            /// <summary>
            /// Takes out the archive's entry and puts back what remains: {A,B,C} minus {B} gives
            /// {A,C}. If no name remains, AddOnce skips the empty array and the archive stays
            /// unregistered.
            /// </summary>
            public RemSetTrendStateResult Remove(string archiveName, string[] trendNames)
            {
                if (this.registeredTrends.TryRemove(archiveName, out var existingTrendNames))
                {
                    return
                        this.AddOnce(archiveName,
                            existingTrendNames.Except(trendNames).ToArray());
                }

                return new RemSetTrendStateResult();
            }

            /// <summary>
            /// Archives without registered trends are skipped; for the others only entries whose
            /// name is registered are sent, one callback per archive.
            /// </summary>
            public void Distribute((string Archive, RemTrendData[] Data)[] archivesTrendsData)
            {
                foreach (var ts in archivesTrendsData)
                {
                    if (this.registeredTrends.TryGetValue(ts.Archive, out var onlineTrends))
                    {
                        var trendData = ts.Data.Where(rtd => onlineTrends.Contains(rtd.Name)).ToArray();
                        if (trendData.Any())
                        {
                            DebugTraceSourceExtensions.TraceVerbose(RuntimeServerAsync<TrendSystem, TrendSystemTraceGroups>.TraceSource, TrendSystemTraceGroups.OnlineTrend, $"Sending {trendData.Length} trend samples to client ([0]={trendData[0].Samples[0].Value})");
                            this.changeHandler?.Invoke(
                                new RemTrendDataChanges { Archive = ts.Archive, Data = trendData });
                        }
                    }
                }
            }

            /// <summary>
            /// Gives text such as "Archive1(A,B),Archive2(C)" for the trace in SetTrendState, or
            /// "()" when nothing is registered.
            /// </summary>
            public override string ToString()
            {
                if (this.registeredTrends.IsEmpty)
                {
                    return "()";
                }

                return string.Join(",",
                    this.registeredTrends.Keys.Select(archiveName =>
                        archiveName + "(" + string.Join(",", this.registeredTrends[archiveName]) + ")"));
            }
        }
    }
}
