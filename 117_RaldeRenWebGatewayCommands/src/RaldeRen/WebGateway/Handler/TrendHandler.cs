/*
 * Serves trend requests for a web gateway client: it lists archives and trends from the runtime's
 * trend manager and keeps one TrendDataSink per request ID that fetches historical data and
 * forwards live recorded samples. InitializeTrendsAsync must run first for a request ID, because
 * GetTrendDataAsync and SetTrendsOnlineStateAsync only act on a sink found in trendDataSinks, and
 * "release" or Dispose unsubscribes and disposes it. Sample data never travels in a query's reply;
 * sinks raise events whose handlers push it through commandHandler.SendCommand. A static reference
 * counter shared by every sink decides when a trend is switched on or off on the server.
 */
#define TRACE

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RaldeRen.Diagnostics;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.System;
using RaldeRen.Runtime.System.Trend;
using RaldeRen.WebGateway.Commands;
using RaldeRen.WebGateway.Commands.Subclasses;
using RaldeRen.WebGateway.Commands.Trends;
using RaldeRen.WebGateway.Diagnostics;

namespace RaldeRen.WebGateway.Handler
{
    #region TrendHandler

    internal class TrendHandler : HandlerBase, IDisposable
    {

        public TrendHandler(ICommandHandler messageHandler, ServerRuntimeClient vwClient)
            : base(messageHandler, vwClient)
        {

        }


        public async Task<RGetArchives> GetArchivesAsync(QGetArchives qga)
        {
            // The names come straight from the trend manager and are wrapped without filtering.
            string[] archiveNames = await raldeRenClient.TrendManager.GetArchiveNamesAsync().ConfigureAwait(false);

            return new RGetArchives(archiveNames);
        }



        /// <summary>
        /// Archives are handled one after another, but the trends inside each archive are queried
        /// in parallel. Every requested archive yields one ArchiveTrends entry, either filled or
        /// carrying an error result.
        /// </summary>
        public async Task<RGetTrends> GetTrendsAsync(QGetTrends qgt)
        {
            RGetTrends rGetTrends = new RGetTrends();

            foreach (ArchiveName archive in qgt.Archives)
            {
                ArchiveTrends archiveTrends = new ArchiveTrends();

                string archiveName = archive.Name;

                var archiveProps = await raldeRenClient.TrendManager.GetArchivePropertiesAsync(archiveName).ConfigureAwait(false);
                // TextID is read null-safely here, while the model conversion on the next line
                // receives the properties object as returned.
                archiveTrends.LocalizableText = archiveProps?.TextID;
                archiveTrends.ArchiveInfo = archiveProps.ToCustomModel();

                string[] trendNames = await raldeRenClient.TrendManager.GetTrendNamesAsync(archiveName).ConfigureAwait(false);
                // A null name list marks the archive as failed; an empty array still counts as
                // "Ok" with no trends.
                if (trendNames != null)
                {
                    archiveTrends.Archive = archiveName;
                    archiveTrends.Result = "Ok";

                    // Get trend infos (with trend names) parallel
                    var trendInfos = await Task.WhenAll(trendNames.Select(async (name) =>
                    {
                        // These start as null so that a failed lookup still produces an entry with
                        // a name but no text or info, keeping the result one entry per trend name.
                        string trendText = null;
                        RemTrendProps remTrendInfo = null;
                        try
                        {
                            remTrendInfo = await raldeRenClient.TrendManager.GetTrendInfoAsync(archiveName, name).ConfigureAwait(false);
                            trendText = await raldeRenClient.LanguageManager.GetTextAsync(remTrendInfo?.TextID).ConfigureAwait(false);
                        }
                        catch (Exception)
                        {
                            // The exception is only traced; the lambda carries on with whatever
                            // values were set before the failure.
                            DebugTrace.WriteLine(DebugTraceLevel.Exception, "WebGateway", WebGatewayTraceGroups.Trends, "failed to get trend info/text");
                        }
                        var trendName = new TrendName(name, trendText, remTrendInfo?.TextID);
                        var trendInfo = remTrendInfo.ToCustomModel(archiveName);

                        return Tuple.Create(trendName, trendInfo);
                    })).ConfigureAwait(false);

                    // split tuple sequence back in name and info sequences and add it to the archive being returned
                    archiveTrends.Trends.AddRange(trendInfos.Select((tuple) => { return tuple.Item1; }));
                    // Task.WhenAll keeps the order of trendNames, so Trends and TrendInfos line up
                    // by index: element i of each describes the same trend.
                    archiveTrends.TrendInfos.AddRange(trendInfos.Select((tuple) => { return tuple.Item2; }));

                }
                else
                {
                    archiveTrends.Archive = archiveName;
                    archiveTrends.Result = "Error requesting archive";
                }

                rGetTrends.Trends.Add(archiveTrends);
            }

            return rGetTrends;
        }



        /// <summary>
        /// Chains the two queries: every archive name from GetArchivesAsync is fed into
        /// GetTrendsAsync. The incoming query object is not read.
        /// </summary>
        public async Task<RGetAllTrends> GetAllTrendsAsync(QGetAllTrends q)
        {
            RGetArchives rga = await GetArchivesAsync(new QGetArchives()).ConfigureAwait(false);


            RGetTrends rgt = await GetTrendsAsync(new QGetTrends { Archives = rga.Archives }).ConfigureAwait(false);

            // Return for all trend an object with archive, result and trends or archive, result (error) 
            return new RGetAllTrends { Trends = rgt.Trends };
        }


        public async Task<RInitializeTrends> InitializeTrendsAsync(QInitializeTrends qit)
        {
            // The reply echoes the archive even when the name lookup fails below.
            RInitializeTrends rit = new RInitializeTrends { Archive = qit.Archive };

            string[] trendNames = await raldeRenClient.TrendManager.GetTrendNamesAsync(qit.Archive).ConfigureAwait(false);

            if (trendNames == null)
            {
                rit.Result = "Error requesting archive";
                return rit;
            }

            // Collects only the requested names that exist in the archive; these become the sink's
            // trend set.
            List<string> wantedTrendNames = new List<string>();

            rit.Result = "Ok";
            foreach (DesiredTrend desiredTrend in qit.DesiredTrends)
            {
                DesiredTrendResult dtr = new DesiredTrendResult();

                // A missing trend gets a "Trend not in archive" result with no TrendName set, but
                // it does not turn the overall result into an error.
                if (trendNames.Contains(desiredTrend.TrendName))
                {
                    dtr.Result = "Ok";
                    dtr.TrendName = desiredTrend.TrendName;
                    wantedTrendNames.Add(desiredTrend.TrendName);
                }
                else
                {
                    dtr.Result = "Trend not in archive";
                }

                rit.DesiredTrendResults.Add(dtr);
            }

            // When a sink for this request ID already exists, it is kept unchanged; the reply
            // still reports the name checks, but the new trend selection is not applied.
            if (!trendDataSinks.ContainsKey(qit.RequestID))
            {
                var newTrendDataSink = new TrendDataSink(qit.RequestID, qit.Archive, wantedTrendNames.ToArray(), commandHandler.UtcDifference, raldeRenClient, qit.UseNewTrendMethod);
                // Only one event family is wired per sink: the newer format uses historical plus
                // per-sample recorded events, the older one a single block event.
                if (qit.UseNewTrendMethod)
                {
                    newTrendDataSink.TrendDataEvent2 += TrendDataSink_TrendDataEvent2;
                    newTrendDataSink.TrendDataRecorded2 += TrendDataSink_TrendDataRecorded2;

                }
                else
                {
                    newTrendDataSink.TrendDataEvent += TrendDataSink_TrendDataEvent;
                }
                trendDataSinks.TryAdd(qit.RequestID, newTrendDataSink);
            }

            return rit;

        }



        /// <summary>
        /// The cast holds because GetTrendDataAsync builds an RGetTrendData2 whenever the query is
        /// a QGetTrendData2.
        /// </summary>
        public async Task<RGetTrendData2> GetTrendData2Async(QGetTrendData2 qgtd)
        {
            return (RGetTrendData2)await GetTrendDataAsync(qgtd).ConfigureAwait(false);
        }


        /// <summary>
        /// Returns only a status. The sink starts an asynchronous historical read, and the samples
        /// arrive later through the sink's events. Examples: an unknown request ID gives "Trend not
        /// initialized", and MinTime = -1 gives "Error time format".
        /// </summary>
        public Task<RGetTrendData> GetTrendDataAsync(QGetTrendData qgtd)
        {
            var rgtd = qgtd is QGetTrendData2 ? new RGetTrendData2() : new RGetTrendData();
            rgtd.Result = "Ok";

            if (trendDataSinks.ContainsKey(qgtd.RequestID))
            {
                // -1 in either bound is rejected; equal or reversed bounds pass here and are
                // handled inside the sink.
                if (qgtd.MinTime > -1 && qgtd.MaxTime > -1)
                {
                    trendDataSinks[qgtd.RequestID].GetTrendData(qgtd);
                }
                else
                {
                    rgtd.Result = "Error time format";
                }
            }
            else
            {
                rgtd.Result = "Trend not initialized";
            }

            return Task.FromResult(rgtd);
        }



        public async Task SetTrendsOnlineStateAsync(SetTrendOnlineState std)
        {
            if (trendDataSinks.ContainsKey(std.RequestID))
            {
                TrendDataSink tds = trendDataSinks[std.RequestID];

                // Matching is case-insensitive, and any other state string is silently ignored.
                switch (std.State.ToLower())
                {
                    case "on":
                        await tds.SetTrendsOnlineStateAsync(true).ConfigureAwait(false);
                        break;
                    case "off":
                        await tds.SetTrendsOnlineStateAsync(false).ConfigureAwait(false);
                        break;
                    case "release":
                        // All three handlers are removed regardless of which were attached,
                        // because removing an unattached handler has no effect.
                        tds.TrendDataEvent -= TrendDataSink_TrendDataEvent;
                        tds.TrendDataEvent2 -= TrendDataSink_TrendDataEvent2;
                        tds.TrendDataRecorded2 -= TrendDataSink_TrendDataRecorded2;
                        tds.Dispose();
                        trendDataSinks.TryRemove(std.RequestID, out TrendDataSink removed);
                        break;
                }
            }
        }


        /// <summary>
        /// Each of these three handlers pushes sink output to the client as an unsolicited command.
        /// </summary>
        private void TrendDataSink_TrendDataEvent(object sender, TrendData trendsData)
        {
            commandHandler.SendCommand(trendsData);
        }

        private void TrendDataSink_TrendDataEvent2(object sender, HistoricalTrendData2 historicalTrendData)
        {
            commandHandler.SendCommand(historicalTrendData);
        }

        private void TrendDataSink_TrendDataRecorded2(object sender, RecordedTrendData2 recordedTrendData)
        {
            commandHandler.SendCommand(recordedTrendData);
        }



        private bool isDisposing = false;

        /// <summary>
        /// Detaches and disposes every sink, then empties the map so later lookups report "Trend
        /// not initialized".
        /// </summary>
        public void Dispose()
        {
            this.isDisposing = true;
            foreach (TrendDataSink tds in trendDataSinks.Values)
            {
                tds.TrendDataEvent -= TrendDataSink_TrendDataEvent;
                tds.TrendDataEvent2 -= TrendDataSink_TrendDataEvent2;
                tds.TrendDataRecorded2 -= TrendDataSink_TrendDataRecorded2;
                tds.Dispose();
            }
            trendDataSinks.Clear();
        }


        /// <summary>
        /// Maps a client request ID to its sink; concurrent access is expected from overlapping
        /// requests.
        /// </summary>
        private readonly ConcurrentDictionary<string, TrendDataSink> trendDataSinks = new ConcurrentDictionary<string, TrendDataSink>();




        /// <summary>
        /// Holds one request's archive, trend set and time window. It turns historical reads and
        /// live recordings into the client's data formats.
        /// </summary>
        private class TrendDataSink : IDisposable
        {
            /// <summary>
            /// Static, so the counts are shared by every sink of every handler in the process.
            /// </summary>
            private static readonly TrendOnlineCounters onlineCounters = new TrendOnlineCounters();

            private readonly string requestId;
            private readonly string archiveName;
            private readonly TimeSpan utcDifference;
            /// <summary>
            /// A set, so duplicate names from the request collapse to one.
            /// </summary>
            private readonly HashSet<string> trendNames;
            private readonly ServerRuntimeClient client;

            /// <summary>
            /// Starts from the request's UseNewTrendMethod flag and is forced to true by any
            /// QGetTrendData2 read; it selects the recorded-data path.
            /// </summary>
            private bool useV2;



            /// <summary>
            /// Per trend, the samples currently shown in the newer format's window; historical
            /// reads replace it and recorded updates append and trim it.
            /// </summary>
            private Dictionary<string, List<RemTrendSample>> currentTrendData;
            private DateTime currentMinTime = DateTime.MinValue;
            private DateTime currentMaxTime = DateTime.MinValue;
            /// <summary>
            /// The window length taken from the last QGetTrendData2 request; live updates slide the
            /// window by this span.
            /// </summary>
            private TimeSpan minMaxTimeDiff;


            public event EventHandler<TrendData> TrendDataEvent;
            public event EventHandler<HistoricalTrendData2> TrendDataEvent2;
            public event EventHandler<RecordedTrendData2> TrendDataRecorded2;


            public TrendDataSink(string requestId, string archiveName, string[] trendNames, TimeSpan utcDifference, ServerRuntimeClient client, bool use)
            {
                this.requestId = requestId;
                this.archiveName = archiveName;
                this.trendNames = new HashSet<string>(trendNames);
                this.utcDifference = utcDifference;
                this.client = client;
                this.useV2 = use;
                currentTrendData = this.trendNames.ToDictionary(tn => tn, tn => new List<RemTrendSample>());
            }


            public void GetTrendData(QGetTrendData qgtd)
            {
                DateTime minTime = DateTime.MinValue;
                DateTime maxTime = DateTime.MinValue;
                // Only a strictly increasing range is converted; otherwise both bounds stay
                // DateTime.MinValue and are passed as given. The conversion flag depends on the
                // project file type.
                if (qgtd.MaxTime > qgtd.MinTime)
                {
                    minTime = qgtd.MinTime.ToDateTime(client.ProjectFileType == ProjectFileModel.ProjectFileType.RaldeRenXml);
                    maxTime = qgtd.MaxTime.ToDateTime(client.ProjectFileType == ProjectFileModel.ProjectFileType.RaldeRenXml);
                }

                // Zero or negative MaxSamples is passed on as -1.
                int maxSamples = qgtd.MaxSamples > 0 ? qgtd.MaxSamples : -1;

                // The read starts immediately; the matching continuation is attached below
                // depending on the query type.
                Task<RemGetHistoricalTrendDataResult> t = client.TrendManager.GetHistoricalTrendDataAsync(archiveName, trendNames.ToArray(), null, minTime, maxTime, maxSamples);

                if (qgtd is QGetTrendData2 qgtd2)
                {
                    // Initialize values

                    useV2 = true;
                    currentMinTime = minTime;
                    currentMaxTime = maxTime;
                    // Example: MinTime 10:00 and MaxTime 10:30 give a 30-minute window that later
                    // recordings slide forward.
                    minMaxTimeDiff = maxTime - minTime;

                    currentTrendData = trendNames.ToDictionary(
                        tn => tn,
                        tn => new List<RemTrendSample>());
                    
                    t.ContinueWith(HandleGetHistoricalTrendDataCompleted2);

                    return;
                }

                t.ContinueWith(HandleGetHistoricalTrendDataCompleted);
            }




            /// <summary>
            /// Turning on subscribes to live recordings and requests every trend of this sink
            /// online. Turning off unsubscribes and requests offline only the trends whose shared
            /// count reached zero, so trends another sink still uses stay on.
            /// </summary>
            public async Task SetTrendsOnlineStateAsync(bool state)
            {
                List<string> onlineTrends = new List<string>();

                if (state)
                {
                    client.TrendManager.TrendDataRecorded += HandleTrendDataRecorded;

                    // The counters guard their dictionary with a lock, so concurrent online
                    // changes from different requests do not corrupt it.
                    onlineCounters.Increment(archiveName, trendNames);
                    onlineTrends.AddRange(trendNames);
                }
                else
                {
                    client.TrendManager.TrendDataRecorded -= HandleTrendDataRecorded;

                    onlineCounters.Decrement(archiveName, trendNames);
                    // Example: sinks A and B both hold trend X; when A goes offline, X still has
                    // count 1, appears in GetOnlineTrends, and is excluded here.
                    onlineTrends.AddRange(trendNames.Except(onlineCounters.GetOnlineTrends(archiveName)));
                }

                // An empty list skips the server call, for instance when every trend is still held
                // by another sink.
                if (onlineTrends.Any())
                {
                    await client.TrendManager.SetTrendStateAsync(archiveName, onlineTrends.ToArray(), state).ConfigureAwait(false);
                }
            }




            /// <summary>
            /// The trend manager's event is shared and reports every archive, so recordings for
            /// other archives are dropped here.
            /// </summary>
            private void HandleTrendDataRecorded(object sender, TrendDataRecordedEventArgs e)
            {
                if (e.TrendData.Archive != archiveName)
                {
                    return;
                }

                if (useV2)
                {
                    ProcessRecordedTrendData2(e.TrendData.Data);
                    return;
                }

                ProcessRemTrendsData(e.TrendData.Archive, e.TrendData.Data);
            }




            /// <summary>
            /// Runs as a continuation once the historical read has finished; a faulted read is only
            /// traced and the client receives nothing.
            /// </summary>
            private void HandleGetHistoricalTrendDataCompleted(Task<RemGetHistoricalTrendDataResult> t)
            {
                if (t.IsFaulted)
                {
                    DebugTrace.WriteLine(DebugTraceLevel.Error, "WebGateway", WebGatewayTraceGroups.Trends, "failed to get historical trend data");
                }
                else if (t.IsCompleted)
                {
                    RemGetHistoricalTrendDataResult r = t.Result;
                    ProcessRemTrendsData(r.Archive, r.Data);
                }
            }

            private void HandleGetHistoricalTrendDataCompleted2(Task<RemGetHistoricalTrendDataResult> t)
            {
                if (t.IsFaulted)
                {
                    DebugTrace.WriteLine(DebugTraceLevel.Error, "WebGateway", WebGatewayTraceGroups.Trends, "failed to get historical trend data");
                }
                else if (t.IsCompleted)
                {
                    RemGetHistoricalTrendDataResult r = t.Result;


                    ProcessHistoricalTrendsData2(r.Archive, r.Data);
                }
            }


            /// <summary>
            /// Builds rows by sample index: row i holds sample i of each requested trend. It sends
            /// the rows in blocks once about 500 samples have been counted. Example: 3 trends with
            /// 400 samples each add 3 per row, so the count reaches 501 after 167 rows and that
            /// block is sent; the final block is sent at the last row.
            /// </summary>
            private void ProcessRemTrendsData(string archive, RemTrendData[] remTrendData)
            {
                RemTrendData[] requestedRemTrendData = remTrendData.Where(td => trendNames.Contains(td.Trend)).ToArray();
                List<string> sentTrendNames = requestedRemTrendData.Select(td => td.Trend).ToList();
                int maxSamples = 500;
                // The longest trend sets the row count; with no matching trends the value is 0 and
                // the loop is skipped.
                int maxSamples2 = requestedRemTrendData.Select(td => td.Samples.Length).DefaultIfEmpty(0).Max();
                List<List<DataSample>> trendDataList =  new List<List<DataSample>>();
                List<DataSample> trendDataBlock = new List<DataSample>();
                int trendDataCount = 0;
                bool anySamplesSend = false;
                for (int i = 0; i < maxSamples2; i++)
                {
                    trendDataBlock = new List<DataSample>();
                    foreach (RemTrendData td in requestedRemTrendData)
                    {
                        try
                        {
                            // A trend shorter than row i throws here; the exception is swallowed,
                            // so that row simply lacks the trend, yet the counter below still
                            // advances.
                            DataSample tmp = td.Samples[i].ToCustomModel(utcDifference);
                            trendDataBlock.Add(tmp);
                        }
                        catch (Exception)
                        {
                        }
                        trendDataCount++;
                    }
                    trendDataList.Add(trendDataBlock);

                    if (trendDataCount >= maxSamples || i == maxSamples2 - 1)
                    {
                        trendDataCount = 0;
                        anySamplesSend = true;
                        // Count carries the total number of rows, not the block size.
                        var t = new TrendData
                        {
                            Count = maxSamples2,
                            RequestID = this.requestId,
                            ArchiveName = archive,
                            TrendNames = sentTrendNames,
                            Data = trendDataList
                        };
                        TrendDataEvent?.Invoke(this, t);
                        // The same list instance collects the next block after the event has been
                        // raised.
                        trendDataList.Clear();
                    }
                }
                // With no rows at all, a single empty message with Count 0 is still sent.
                if (!anySamplesSend)
                {
                    var t = new TrendData
                    {
                        RequestID = this.requestId,
                        ArchiveName = this.archiveName,
                        TrendNames = sentTrendNames,
                        Count = 0
                    };
                    TrendDataEvent?.Invoke(this, t);
                }
            }


            /// <summary>
            /// Slides the window to the newest recorded time and sends each trend's latest sample
            /// together with a flag telling the client whether to drop its oldest point.
            /// </summary>
            private void ProcessRecordedTrendData2(RemTrendData[] remTrendData)
            {
                RemTrendData[] requestedRemTrendData = remTrendData.Where(td => trendNames.Contains(td.Trend)).ToArray();

                // Example: window 10 minutes, latest incoming sample at 12:05, so the window
                // becomes 11:55 to 12:05. With no samples the maximum stays unchanged.
                currentMaxTime = requestedRemTrendData.SelectMany(td => td.Samples).Select(s => (DateTime)s.XValue).DefaultIfEmpty(currentMaxTime).Max();
                currentMinTime = currentMaxTime - minMaxTimeDiff;

                var rtd = new RecordedTrendData2 { RequestID = this.requestId, ArchiveName = this.archiveName };


                foreach (var td in requestedRemTrendData)
                {
                    // Only the last sample of each recorded batch is kept and sent; earlier
                    // samples in the same batch are skipped.
                    RemTrendSample lastSample = td.Samples.LastOrDefault();
                    if (lastSample != null)
                    {
                        // Update value
                        currentTrendData[td.Trend].Add(lastSample);

                        // The oldest point is dropped only when the second-oldest is already at or
                        // before the window start, so one point at or before the start remains. At
                        // most one point is removed per update.
                        bool shouldRemoveOldestSample = currentTrendData[td.Trend].Count >= 2 &&  (DateTime)currentTrendData[td.Trend][1].XValue <= currentMinTime;

                        if(shouldRemoveOldestSample)
                        {
                            currentTrendData[td.Trend].RemoveAt(0);
                        }

                        // The new sample is converted with a zero offset, unlike historical
                        // samples, which use utcDifference.
                        var singleTrendData2 = new RecordedTrendData2.SingleRecordedTrendData2 { 
                            TrendName = td.Trend, 
                            NewDataSample = lastSample.ToCustomModel(TimeSpan.Zero), 
                            RemoveOldestSample = shouldRemoveOldestSample};

                        rtd.Data.Add(singleTrendData2);
                    }
                }
                TrendDataRecorded2?.Invoke(this, rtd);
            }

            /// <summary>
            /// Replaces each trend's window contents with the historical samples, seeding the state
            /// that later recorded updates trim.
            /// </summary>
            private void ProcessHistoricalTrendsData2(string archive, RemTrendData[] remTrendData)
            {
                RemTrendData[] requestedRemTrendData = remTrendData.Where(td => trendNames.Contains(td.Trend)).ToArray();

                var htd = new HistoricalTrendData2 { RequestID = this.requestId, ArchiveName = archive };

                foreach (var td in requestedRemTrendData)
                {
                    currentTrendData[td.Trend] = td.Samples?.ToList() ?? new List<RemTrendSample>();

                    var d = new List<DataSample>();

                    // A null Samples array yields an empty data list for that trend.
                    foreach (var s in td.Samples ?? new RemTrendSample[0])
                    {
                        // Mark state as invalid 
                        if (s.State.HasFlag(RemSampleStates.BadQuality))
                        {
                            // A bad-quality sample is preceded by a null entry, and the sample
                            // itself is still added after it.
                            d.Add(null);
                        }
                        d.Add(s.ToCustomModel(utcDifference));
                    }

                    HistoricalTrendData2.SingleTrendData2 singleTrendData2 = new HistoricalTrendData2.SingleTrendData2 { TrendName = td.Trend, Data = d };
                    htd.Data.Add(singleTrendData2);
                }
                TrendDataEvent2?.Invoke(this, htd);
            }

            /// <summary>
            /// Only detaches the live-recording handler; the online counters are not changed here.
            /// </summary>
            public void Dispose()
            {
                ITrendManager trendManager = client?.TrendManager;
                if (trendManager != null)
                {
                    trendManager.TrendDataRecorded -= HandleTrendDataRecorded;
                }
            }
            /// <summary>
            /// Reference-counts each archive/trend pair across all sinks under one lock. A pair is
            /// present only while its count is above zero.
            /// </summary>
            private class TrendOnlineCounters
            {
                public void Increment(string archiveName, string trendName)
                {
                    var pair = new ArchiveTrendNamePair(archiveName, trendName);

                    lock (syncRoot)
                    {
                        // A missing pair starts at 0 and is raised to 1 by the line after.
                        if (!counters.ContainsKey(pair))
                        {
                            counters.Add(pair, 0);
                        }
                        counters[pair]++;
                    }
                }

                public void Decrement(string archiveName, string trendName)
                {
                    var pair = new ArchiveTrendNamePair(archiveName, trendName);

                    lock (syncRoot)
                    {
                        // Decrementing a pair that was never counted is ignored, so the count
                        // never goes negative.
                        if (counters.ContainsKey(pair))
                        {
                            counters[pair]--;
                            if (counters[pair] == 0)
                            {
                                counters.Remove(pair);
                            }
                        }
                    }
                }

                public void Increment(string archiveName, IEnumerable<string> trendNames)
                {
                    foreach (string tn in trendNames)
                    {
                        Increment(archiveName, tn);
                    }
                }

                public void Decrement(string archiveName, IEnumerable<string> trendNames)
                {
                    foreach (string tn in trendNames)
                    {
                        Decrement(archiveName, tn);
                    }
                }


                /// <summary>
                /// The ToList runs inside the lock, so callers receive a snapshot rather than a
                /// live view of the dictionary.
                /// </summary>
                public IEnumerable<string> GetOnlineTrends(string archive)
                {
                    lock (syncRoot)
                    {
                        return counters.Keys
                            .Where(namePair => namePair.Archive == archive)
                            .Select(namePair => namePair.Trend)
                            .ToList();
                    }
                }


                /// <summary>
                /// The dictionary key; equality compares both strings, so the same trend name in
                /// two archives is counted separately.
                /// </summary>
                private class ArchiveTrendNamePair
                {
                    public string Archive { get; private set; }

                    public string Trend { get; private set; }


                    public ArchiveTrendNamePair(string archiveName, string trendName)
                    {
                        Archive = archiveName;
                        Trend = trendName;
                    }

                    public override bool Equals(object obj)
                    {
                        if (obj == null || GetType() != obj.GetType())
                        {
                            return false;
                        }

                        var comparisonObj = (ArchiveTrendNamePair)obj;

                        return comparisonObj.Archive == Archive && comparisonObj.Trend == Trend;
                    }

                    public override int GetHashCode()
                    {
                        // XOR also matches pairs whose two names are swapped, but Equals still
                        // tells them apart.
                        return Archive.GetHashCode() ^ Trend.GetHashCode();
                    }
                }

                private readonly Dictionary<ArchiveTrendNamePair, int> counters = new Dictionary<ArchiveTrendNamePair, int>();

                private readonly object syncRoot = new object();
            }
        }


    }


    #endregion
}
