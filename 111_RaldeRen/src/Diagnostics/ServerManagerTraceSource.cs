/*
 * Trace source for the "Server Manager" module, keyed by RuntimeManagementTraceGroups. It checks
 * whether a group is enabled and runs configuration saves so that failures are logged rather than
 * thrown. It also maps process status changes to a trace level and message written under the
 * ApplicationExecution group. The saving and status messages are written through
 * ServerProjectManager's module name and trace source, not through this instance.
 */
using System;
using System.IO;
using RaldeRen.Diagnostics;
using RaldeRen.ProcessManagement;
using RaldeRen.RuntimeManagement;

namespace RaldeRen.Diagnostics
{
    public class ServerManagerTraceSource : DebugTraceSource<RuntimeManagementTraceGroups>
    {
        internal ServerManagerTraceSource() : base("Server Manager") { }

        public bool IsTraceGroupEnabled(RuntimeManagementTraceGroups group)
        {
            // Asks the global DebugTrace instance about this source's module name and the given
            // group, passing the default level value.
            return DebugTrace.Instance.CheckToTrace(default(DebugTraceLevel), base.ModuleName, group);
        }

        protected override System.Enum OnConvertToTrace(System.Diagnostics.TraceEventType flags)
        {
            // Every TraceEventType maps to None.
            return RuntimeManagementTraceGroups.None;
        }

        /// <summary>
        /// To prevent code duplicities
        /// </summary>
        /// <param name="configurationName"></param>
        /// <param name="fileName"></param>
        /// <param name="saveDataAction"></param>
        public void TraceSaving(string configurationName, string fileName, Action<string> saveDataAction)
        {
            // No exception leaves this method. An IOException is logged as a read-only warning,
            // and any other exception is written to the trace as-is.
            try
            {
                saveDataAction(fileName);

                // The success line is only written when the save action returned without throwing.
                DebugTrace.WriteLine(DebugTraceLevel.Debug, ServerProjectManager.TraceModuleName, $"{configurationName} configuration saved to file '{fileName}'");
            }
            catch (IOException)
            {
                DebugTrace.WriteLine(DebugTraceLevel.Warning, ServerProjectManager.TraceModuleName, $"{configurationName} configuration file '{fileName}' can not be saved! It is read only!");
            }
            catch (Exception ex)
            {
                DebugTrace.Write(ServerProjectManager.TraceModuleName, ex);
            }
        }

        /// <summary>
        /// Chooses a level and an optional comment from the status, then writes one line. Only
        /// Starting uses defaultLevel; unknown statuses fall to Debug.
        /// </summary>
        public void WriteProcessStatus(ProcessStatus status, string name, int sessionId, int code, DebugTraceLevel defaultLevel = DebugTraceLevel.Status, string output = "")
        {
            string comment = null;
            DebugTraceLevel level;
            switch (status)
            {
                case RaldeRen.ProcessManagement.ProcessStatus.Created:
                case RaldeRen.ProcessManagement.ProcessStatus.Forced:
                case RaldeRen.ProcessManagement.ProcessStatus.Paused:
                    level = DebugTraceLevel.Debug;
                    break;

                case RaldeRen.ProcessManagement.ProcessStatus.Starting:
                    level = defaultLevel;
                    break;

                case RaldeRen.ProcessManagement.ProcessStatus.Stopped:
                    // For example, code 0 gives Status with no comment. Code 5 gives Warning with
                    // "- exit code:0x00000005, " followed by the output.
                    if (code == 0)
                    {
                        level = DebugTraceLevel.Status;
                    }
                    else
                    {
                        level = DebugTraceLevel.Warning;
                        comment = $"- exit code:0x{code:x8}, {output}";
                    }
                    break;

                case RaldeRen.ProcessManagement.ProcessStatus.Terminated:
                    level = DebugTraceLevel.Status;
                    // For example, code 3 gives "- exit (3)" at Status level.
                    comment = $"- exit ({code})";
                    break;

                case RaldeRen.ProcessManagement.ProcessStatus.Frozen:
                    level = DebugTraceLevel.Warning;
                    break;

                case RaldeRen.ProcessManagement.ProcessStatus.Running:
                    level = DebugTraceLevel.Status;
                    break;

                default:
                    level = DebugTraceLevel.Debug;
                    break;
            }

            // For name "App", session 2 and Running, this writes "Application 'App' (session:2)
            // Running " with a trailing space when there is no comment; session 0 leaves out the
            // session part.
            ServerProjectManager.TraceSource.WriteLine(level, RuntimeManagementTraceGroups.ApplicationExecution, $"Application '{name}' " +
                   $"{(sessionId == 0 ? string.Empty : $"(session:{sessionId}) ")}" +
                   $"{status} {comment ?? string.Empty}");
        }

    }

}
