/*
 * Serves the server manager's debug trace over a NetCommand channel. Incoming trace entries are
 * written to an NLog-backed trace file. While more than one subscriber is connected, each batch is
 * also rendered to text and pushed out through the TraceFileChanged event. Requests for headers,
 * entries or the whole log text are answered from the same TraceFile and returned as completed
 * tasks.
 */
using System.Threading.Tasks;
using RaldeRen.Communication.NetCommand;
using RaldeRen.RuntimeManagement;
using System.Linq;
using RaldeRen.Diagnostics.Communication;
using System.IO;
using System.Text;
using System;
using RaldeRen.Runtime;

namespace RaldeRen.ServerManager
{
    public class DebugTraceViewerStub : NetCommandServiceServer<DebugTraceNetCommandSerializer, IDebugTraceViewer, DebugTraceViewerCommand>, 
        IDebugTraceViewer, 
        IDebugTraceViewer2
    {
        public NLogDebugTraceFile TraceFile { get; }

        protected override bool Trace => false;

        /// <summary>
        /// The logging directory is created before Init so that the log file path built from it can
        /// be opened. The registration then binds TraceFileChangedEventArgs to the TraceFileChanged
        /// command of the base service.
        /// </summary>
        internal DebugTraceViewerStub(ServerManagerSettings settings)
        {
            //Init TraceFile:
            TraceFile = new NLogDebugTraceFile { LogHeader = $"RaldeRen Server Manager V{NLogDebugTraceFile.AssemblyVersion} System Log"};
            Directory.CreateDirectory(settings.CommonLoggingDirectory);
            TraceFile.Init(settings.CommonDataDirectory, Path.Combine(settings.CommonLoggingDirectory, settings.CommonLogFileName));

            RegisterEventHandler<TraceFileChangedEventArgs>(DebugTraceViewerCommand.TraceFileChanged);
        }

        /// <summary>
        /// False when there is no channel or no channel info. Otherwise more than one subscriber is
        /// required, so a channel with exactly one subscriber counts as having no listeners.
        /// </summary>
        public bool HasListeningClients => Channel?.ChannelInfo != null && Channel.ChannelInfo.Subscribers.Count() > 1;

        //This method doesn't count the changes. It assumes that we only watch for changes, if there is at least one listening client
        public void SendTraceFileChangedEvent(TraceFileChangedEventArgs args)
        {
            TraceFileChanged?.Invoke(this, args);
        }

        public event EventHandler<TraceFileChangedEventArgs> TraceFileChanged;

        public Task<RemTraceHeaderInformation[]> GetTraceHeaderInformationAsync()
        {
            // The trace file's result is turned into an array and returned as an already completed
            // task, so all the work runs on the caller's thread.
            return Task.FromResult(TraceFile.GetTraceHeaderInformationAsync().ToArray());
        }

        public Task<IDynamicReadOnlyStream<RemTraceEntry>> GetTraceDataAsync(RemOptions options)
        {
            // The options are passed through unchanged and the resulting stream is wrapped in a
            // completed task.
            return Task.FromResult(TraceFile.GeTraceEntries(options));
        }

        public void Log(RemTraceEntry[] debugTraceEventArgs)
        {
            // Entries are always written to the file first; the early return below only skips
            // building the change notification.
            TraceFile.Log(debugTraceEventArgs);
            if (!HasListeningClients)
                return;

            var changedEventArgs = new TraceFileChangedEventArgs();
            StringBuilder sb = new StringBuilder();
            bool firstChangeIsSet = true;
            // Null entries are skipped. The first non-null entry sets FirstChange and each later
            // one overwrites LastChange, so entries at t1, t2, t3 give FirstChange t1 and
            // LastChange t3, while a single entry leaves LastChange unset. If every entry is null,
            // the event is still raised with empty Changes.
            foreach (var args in debugTraceEventArgs)
            {
                if (args == null)
                    continue;

                string line = NLogDebugTraceFile.Render(args);
                sb.AppendLine(line);
                if (firstChangeIsSet)
                {
                    firstChangeIsSet = false;
                    changedEventArgs.FirstChange = args.Timestamp;
                }
                else
                {
                    changedEventArgs.LastChange = args.Timestamp;
                }
            }

            changedEventArgs.Changes = sb.ToString();
            SendTraceFileChangedEvent(changedEventArgs);
        }

        public TraceFileData GetTraceData()
        {
            // LastChange is stamped with the current time at the call, not with a time read from
            // the file.
            return new TraceFileData
            {
                LastChange = FastDateTime.Now,
                TraceText = TraceFile.GetLogText()
            };
        }
    }
}
