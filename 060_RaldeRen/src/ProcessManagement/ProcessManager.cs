using System.Diagnostics;
using System.Reflection;
using System.Runtime.CompilerServices;
using RaldeRen.Async;
using RaldeRen.Communication;
using RaldeRen.Runtime;
using RaldeRen.Runtime.Shared;

namespace RaldeRen.ProcessManagement
{
    /// <summary>
    /// Provides and encapsulate operations on a bare process.
    /// </summary>
    public class ProcessManager<TPp> : IProcessManager2 where TPp : ProcessParameters, new()
    {
        /// <summary>
        /// A file with this extension is a managed assembly and is started through the dotnet host
        /// rather than run directly.
        /// </summary>
        internal const string NetCoreAssemblyExtension = ".dll";
        internal const string ExecutableAssemblyExtension = ".exe";
        /// <summary>
        /// Linux executables carry no extension, so the bare name is probed first in
        /// GetAssemblyPath.
        /// </summary>
        internal const string LinuxExecutableExtension = "";
        internal const string NetCoreProcessName = "dotnet";

        private readonly AsyncLock asyncLock = new AsyncLock();
        private readonly object processLock = new object();
        /// <summary>
        /// Completed with the final status when an exit is handled, and OnShutdownAsync awaits it.
        /// Each start or attach of a process begins with a fresh one, so a shutdown waits for the
        /// exit of the current process rather than seeing an earlier process's result.
        /// </summary>
        private TaskCompletionSource<ProcessStatus> processHasExitSource = new TaskCompletionSource<ProcessStatus>();
        private volatile ProcessStatus status;
        /// <summary>
        /// Null until GetAssemblyPath has found a file. It stays null when no candidate exists, so
        /// IsNetCoreProcess probes again on every read.
        /// </summary>
        private bool? isNetCoreProcess;
        private Process process;
        private string assemblyFullPath;
        /// <summary>
        /// The reads of a started process's redirected standard output, begun at its start and
        /// awaited when it has exited.
        /// </summary>
        private readonly ConditionalWeakTable<Process, Task<string>> standardOutputReads = new ConditionalWeakTable<Process, Task<string>>();

        /// <summary>
        /// Gets the name of the process manager.
        /// </summary>
        public string Name { get; protected set; }

        /// <summary>
        /// Gets the directory of the process' assembly.
        /// </summary>
        public string AssemblyDirectory { get; protected set; }

        /// <summary>
        /// Sets the assemby's directory.
        /// </summary>
        public virtual void SetAssemblyDirectory(string newDirectory)
        {
            AssemblyDirectory = newDirectory;
        }

        /// <summary>
        /// Gets the start parameters.
        /// </summary>
        public TPp Parameters { get; set; }

        /// <summary>
        /// Gets or sets a bool, indicating if the process window should be visible.
        /// </summary>
        public bool ShowConsole { get; set; }

        /// <summary>
        /// Gets or sets a bool value, indicating if the process should be restarted after process exit.
        /// </summary>
        public bool RestartOnExited
        {
            get => GetRestartOnExited();
            protected set => SetRestartOnExited(value);
        }

        protected virtual bool GetRestartOnExited()
        {
            return false;
        }

        protected virtual void SetRestartOnExited(bool value)
        {
        }

        /// <summary>
        /// Gets the process status.
        /// </summary>
        public ProcessStatus Status => status;

        public async Task<ProcessStatus> GetStatusAsync()
        {
            using (await asyncLock.LockAsync().ConfigureAwait(false))
            {
                return status;
            }
        }

        public bool IsAssemblyExisting => GetAssemblyPath() != null;

        /// <summary>
        /// Probes in the order bare name, then ".exe", then ".dll", and caches the first hit. For
        /// example, Name "bla" tries "bla", then "bla.exe", then "bla.dll". A miss is not cached,
        /// so a later call probes the disk again.
        /// </summary>
        public string GetAssemblyPath()
        {
            if (assemblyFullPath != null)
            {
                return assemblyFullPath;
            }
            if (AssemblyDirectory == null)
            {
                // Defaults to the entry assembly's directory when none was set. A later
                // SetAssemblyDirectory does not clear the cached path.
                AssemblyDirectory = DirectoryUtil.GetDirectory(Assembly.GetEntryAssembly());
            }
            assemblyFullPath = Path.Combine(AssemblyDirectory, Name ?? ""); // compatible no extension (Linux)
            if (File.Exists(assemblyFullPath)) // executable?
            {
                isNetCoreProcess = false;
            }
            else
            {
                assemblyFullPath = Path.Combine(AssemblyDirectory, Name + ExecutableAssemblyExtension);
                if (File.Exists(assemblyFullPath))
                {
                    isNetCoreProcess = false;
                }
                else
                {
                    assemblyFullPath = Path.Combine(AssemblyDirectory, Name + NetCoreAssemblyExtension);    // "bla" -> "bla.dll"
                    if (File.Exists(assemblyFullPath))
                    {
                        isNetCoreProcess = true;
                    }
                    else
                    {
                        assemblyFullPath = null;
                    }
                }
            }
            return assemblyFullPath;
        }

        /// <summary>
        /// False when no assembly file is found, because the check only succeeds after a successful
        /// probe.
        /// </summary>
        public bool IsNetCoreProcess => isNetCoreProcess ?? CheckIsNetCoreProcess();

        private bool CheckIsNetCoreProcess()
        {
            return GetAssemblyPath() != null && isNetCoreProcess == true;
        }

        /// <summary>
        /// Gets fired when the process status has changed.
        /// </summary>
        public event EventHandler<StatusChangedEventArgs> StatusChanged;

        /// <summary>
        /// Gets the started <see cref="System.Diagnostics.Process"/>.
        /// </summary>
        public Process Process
        {
            get
            {
                lock (processLock)
                {
                    return process;
                }
            }
        }

        /// <summary>
        /// Runs the specified action with the running process.
        /// </summary>
        /// <param name="processAction">The action to be invoked with the process</param>
        public async Task InvokeAsync(Action<Process> processAction)
        {
            using (await asyncLock.LockAsync().ConfigureAwait(false))
            {
                try
                {
                    // Runs under asyncLock, so it is serialized against Start, Attach and status
                    // changes. Exceptions are only traced and never reach the caller.
                    processAction(Process);
                }
                catch (Exception exc)
                {
                    TrackMethod(exc);
                }
            }
        }

        /// <summary>
        /// Runs the specified function with the running process.
        /// </summary>
        /// <param name="processFunction">The function to eval</param>
        /// <typeparam name="T">The function result type.</typeparam>
        /// <returns>The Task with the type of the processFunction.</returns>
        public async Task<T> InvokeAsync<T>(Func<Process, T> processFunction)
        {
            using (await asyncLock.LockAsync().ConfigureAwait(false))
            {
                try
                {
                    return processFunction(Process);
                }
                catch (Exception exc)
                {
                    TrackMethod(exc);
                }
            }
            // Reached only when processFunction threw, so callers cannot tell a failure from a
            // real default result.
            return default;
        }

        /// <summary>
        /// Gets the start parameters as string argument array.
        /// </summary>
        public string[] Arguments => (Parameters as ProcessParameters)?.GetArguments() ?? new string[0];

        /// <summary>
        /// Gets or sets the hook to call when process has exited.
        /// </summary>
        public Action<int> ProcessHasExit { get; set; }

        /// <summary>
        /// Gets or sets value, that indicate if the process-manger was created from any autostart settings.
        /// </summary>
        public bool IsFromAutoStart { get; set; }

        /// <summary>
        /// Delegating exit event handler <see cref="Process.Exited"/>
        /// </summary>
        protected async void process_Exited(object sender, EventArgs e)
        {
            // The sender may be an older process that has already been replaced. Only the current
            // one clears the field, and only the current one may change the status.
            var current = false;
            var proc = (Process)sender;
            lock (processLock)
            {
                if (process == proc)
                {
                    process = null;
                    current = true;
                }
            }
            TrackMethod();
            await OnProcessHasExitedAsync(proc, current).ConfigureAwait(false);
        }

        /// <summary>
        /// Gets the standard output text when process has exited.
        /// </summary>
        public string StandardOutput { get; set; }

        [Obsolete("This method is no longer supported use OnProcessHasExitedAsync(int processId, bool restart)")]
        protected virtual Task<ProcessStatus> OnProcessHasExitedAsync(bool restart)
        {
            return Task.FromResult(Status);
        }

        [Obsolete("This method is no longer supported use OnProcessHasExitedAsync(int processId, bool restart)")]
        protected virtual Task<ProcessStatus> OnProcessHasExitedAsync(int processId, bool restart)
        {
            return Task.FromResult(Status);
        }

        /// <summary>
        /// Called when the process has exited.
        /// </summary>
        protected virtual async Task<ProcessStatus> OnProcessHasExitedAsync(Process proc, bool current = true)
        {
            // The exit result goes to the source of the process that exited, even when a new start
            // has begun meanwhile.
            var exitSource = processHasExitSource;
            // Calls the obsolete overloads first so that subclasses still overriding them get
            // notified.
            await OnProcessHasExitedAsync(restart: RestartOnExited).ConfigureAwait(false);
            var exitCode = 0;
            DateTime? exitTime = null;
            var processId = 0;
            var result = ProcessStatus.Unknown;
            if (proc != null)
            {
                try
                {
                    // Ordered before Exited is unhooked and before ExitCode is read. If this
                    // throws, the catch skips those steps and the status is taken from exit code
                    // 0.
                    await OnProcessHasExitedAsync(proc.Id, RestartOnExited).ConfigureAwait(false);
                    processId = proc.Id;
                    proc.Exited -= process_Exited;
                    exitCode = proc.ExitCode;
                    exitTime = proc.ExitTime;
                    // Works only when standard output was redirected, which happens only with
                    // ShowConsole false. Otherwise this throws InvalidOperationException, and the
                    // catch then skips the trace line.
                    var output = await (standardOutputReads.TryGetValue(proc, out var outputRead) ? outputRead : proc.StandardOutput.ReadToEndAsync()).ConfigureAwait(false);
                    StandardOutput = output;
                    TrackMethod($"{proc.ProcessName} - code:{exitCode}, time:{exitTime:O}, id:{processId}, {proc.HasExited}");
                }
                catch (InvalidOperationException exc)
                {
                    TrackMethod(exc);
                }
                catch (Exception exc)
                {
                    TrackMethod(exc);
                }
                finally
                {
                    try { proc.Dispose(); }
                    catch {}
                }
                result = exitCode.ToProcessStatus();
                // While the status is still Unknown, nothing has been started or attached, so a
                // late exit does not change it.
                if (status != ProcessStatus.Unknown && current)
                {
                    result = await SetStatusAsync(result, timestamp: exitTime ?? FastDateTime.Now, code: exitCode).ConfigureAwait(false);
                }
            }
            else
            {
                TrackMethod("No running process.");
                result = status;
            }
            // Completes at most once per started process, because TrySetResult ignores any later
            // calls.
            exitSource?.TrySetResult(result);
            ProcessHasExit?.Invoke(processId);
            return result;
        }

        private void TrackMethod(Exception ex, [CallerMemberName] string methodName = null)
        {
            OnTrackMethod(() => methodName + ":" + ex?.ToString());
        }

        private void TrackMethod(string text = null, [CallerMemberName] string methodName = null)
        {
            OnTrackMethod(() => text == null ? (methodName) : methodName + " - " + text );
        }

        protected virtual void OnTrackMethod(Func<string> getMessage)
        {
        }

        public async Task<ProcessStatus> CheckStatusAsync(bool restart)
        {
            TrackMethod("enter");
            Process proc = null;
            var newStatus = ProcessStatus.Unknown;
            // The process field is read and cleared under both locks, so a concurrent Start cannot
            // swap it between the HasExited check and the clearing.
            using (await asyncLock.LockAsync().ConfigureAwait(false))
            {
                try
                {
                    lock (processLock)
                    {
                        proc = process;
                        // Null or already exited both fall through. Either way the field is
                        // cleared, so the exit is handled here and not again by the
                        // current-process check in process_Exited.
                        if (proc?.HasExited == false)
                        {
                            TrackMethod("leave running");
                            return status;
                        }
                        process = null;
                    }
                }
                catch (Exception)
                {
                    lock (processLock)
                    {
                        process = null;
                    }
                    status = ProcessStatus.Unknown;
                }
            }
            newStatus = await OnProcessHasExitedAsync(proc).ConfigureAwait(false);
            // Exited and Unknown always lead to a restart. UserLoggedOff restarts only when both
            // the restart argument and RestartOnExited are true.
            if (newStatus != ProcessStatus.Exited && newStatus != ProcessStatus.Unknown)
            {
                if (restart is false || RestartOnExited is false)
                {
                    TrackMethod($"leave {newStatus}");
                    return newStatus;
                }
            }
            // A short pause before relaunching, so that tight restart loops are avoided when the
            // helper keeps exiting.
            await Task.Delay(500).ConfigureAwait(false);
            TrackMethod("leave restart");
            return await StartAsync().ConfigureAwait(false);
        }

        protected async Task<ProcessStatus> SetStatusAsync(ProcessStatus newStatus, DateTime timestamp, int code = 0)
        {
            ProcessStatus oldStatus;
            using (await asyncLock.LockAsync().ConfigureAwait(false))
            {
                oldStatus = status;
                // A start that follows an exit is reported as Restarted. The status field then
                // holds Restarted instead of Started.
                if (oldStatus == ProcessStatus.Exited && newStatus == ProcessStatus.Started)
                {
                    newStatus = ProcessStatus.Restarted;
                }
                status = newStatus;
            }
            // Events fire only on a real change and outside asyncLock, so handlers may call back
            // into this manager without deadlocking.
            if (oldStatus != newStatus)
            {
                await FireStatusChangedAsync(oldStatus, newStatus, timestamp, code).ConfigureAwait(false);
            }
            return newStatus;
        }

        private async Task FireStatusChangedAsync(ProcessStatus previousStatus, ProcessStatus currentStatus, DateTime timestamp, int code)
        {
            await OnStatusSetAsync(currentStatus, timestamp: timestamp, code: code).ConfigureAwait(false);
            StatusChanged?.Invoke(this, new StatusChangedEventArgs
            {
                PreviousStatus = previousStatus,
                CurrentStatus = currentStatus,
                Code = code,
                Timestamp = timestamp
            });
        }

        /// <summary>
        /// Called when the process status has set.
        /// </summary>
        /// <param name="newStatus">The new status</param>
        /// <param name="timestamp">The time of the status change</param>
        /// <param name="code">The exit code</param>
        protected virtual Task OnStatusSetAsync(ProcessStatus newStatus, DateTime timestamp, int code)
        {
            return Task.FromResult<object>(null);
        }

        /// <summary>
        /// Called when the process status has set.
        /// </summary>
        /// <param name="newStatus">The new status</param>
        /// <param name="timestamp">The time of the status change</param>
        /// <param name="code">The exit code</param>
        [Obsolete("Use OnStatusSetAsync instead", true)]
        protected virtual Task OnStatusSet(ProcessStatus newStatus, DateTime timestamp, int code)
        {
            return Task.FromResult<object>(null);
        }

        /// <summary>
        /// Starts the process and set the status.
        /// If the status isn't <see cref="ProcessStatus.Unknown"/>, <see cref="ProcessStatus.Started"/> or
        /// <see cref="ProcessStatus.Restarted"/> the nothing will happen.
        /// </summary>
        public Task<ProcessStatus> StartAsync()
        {
            return StartAsync(CancellationToken.None);
        }

        /// <summary>
        /// Starts the process and set the status.
        /// If the status isn't <see cref="ProcessStatus.Unknown"/>, <see cref="ProcessStatus.Started"/> or
        /// <see cref="ProcessStatus.Restarted"/> the nothing will happen.
        /// </summary>
        /// <param name="ct">The cancellation token</param>
        public async Task<ProcessStatus> StartAsync(CancellationToken ct)
        {
            string assemblyPath;
            using (await asyncLock.LockAsync().ConfigureAwait(false))
            {
                // Re-entrant starts return the current status. The lock is released before
                // launching, so two callers racing past this check can both launch.
                if (status == ProcessStatus.UserLoggedOff || status == ProcessStatus.Running ||
                    status == ProcessStatus.Started || status == ProcessStatus.Restarted)
                {
                    return status;
                }
                processHasExitSource = new TaskCompletionSource<ProcessStatus>();
            }
            assemblyPath = GetAssemblyPath();
            TrackMethod("assembly path:" + assemblyPath);
            DateTime currentStartTime = FastDateTime.Now;
            var processInfo = this.IsNetCoreProcess ? new ProcessStartInfo
            {
                FileName = NetCoreProcessName, // "dotnet",
                Arguments = $"\"{assemblyPath}\"" + (Parameters != null ? $" {Parameters?.ToString()}" : string.Empty)
            } : new ProcessStartInfo
            {   // native process
                FileName = assemblyPath,
                Arguments = Parameters?.ToString() ?? string.Empty
            };
            processInfo.WorkingDirectory = AssemblyDirectory;
            // disable shell execution to avoid causing a defunct zombie process
            // Unix only: Launching a sh subprocess and calling execvp or posix_spawnp usually doesn't leave any defunct process.
            if (!ShowConsole)
            {
                processInfo.UseShellExecute = false;
                // Output must be redirected because OnProcessHasExitedAsync hands on StandardOutput
                // after the exit.
                processInfo.RedirectStandardOutput = true; // required for intercepting the message box
                processInfo.RedirectStandardInput = true;
                processInfo.RedirectStandardError = true;
                processInfo.ErrorDialog = false;
                processInfo.CreateNoWindow = true;
            }
            // Started is published before launching, so a launch after an exit is reported as
            // Restarted.
            await SetStatusAsync(ProcessStatus.Started, timestamp: FastDateTime.Now).ConfigureAwait(false);
            try
            {
                var proc = await OnStartNewProcessAsync(processInfo).ConfigureAwait(false);
                ProcessStatus newStatus, oldStatus;
                using (await asyncLock.LockAsync().ConfigureAwait(false))
                {
                    lock (processLock)
                    {
                        this.process = proc;
                    }
                    oldStatus = this.status;
                    newStatus = proc != null
                        ? ProcessStatus.Running
                        : ProcessStatus.ErrorStarting;
                    this.status = newStatus;
                }
                if (oldStatus != newStatus)
                {
                    // The event carries the time taken before launching, not the time the process
                    // came up.
                    await FireStatusChangedAsync(oldStatus, newStatus, currentStartTime, 0).ConfigureAwait(false);
                }
                TrackMethod($"status:{newStatus}");
                return newStatus;
            }
            catch (Exception exc)
            {
                TrackMethod(exc);
                return await SetStatusAsync(ProcessStatus.ErrorStarting,
                    timestamp: FastDateTime.Now, code: exc.HResult).ConfigureAwait(false);
            }
        }

        public async Task<ProcessStatus> AttachAsync(Process proc)
        {
            if (proc == null)
            {
                return await SetStatusAsync(ProcessStatus.ErrorStarting, timestamp: FastDateTime.Now).ConfigureAwait(false);
            }
            using (await asyncLock.LockAsync().ConfigureAwait(false))
            {
                // Exited is raised only when EnableRaisingEvents is set. Without it, an attached
                // process would never be seen to exit.
                proc.EnableRaisingEvents = true;
                processHasExitSource = new TaskCompletionSource<ProcessStatus>();
                proc.Exited += process_Exited;
                lock (processLock)
                {
                    this.process = proc;
                }
            }
            return await SetStatusAsync(ProcessStatus.Running, timestamp: FastDateTime.Now).ConfigureAwait(false);
        }

        /// <summary>
        /// A custom OnStartProcessFunc must hook process_Exited itself. Otherwise exits are noticed
        /// only by CheckStatusAsync.
        /// </summary>
        protected virtual Task<Process> OnStartNewProcessAsync(ProcessStartInfo startInfo)
        {
            if (this.OnStartProcessFunc != null)
            {
                return this.OnStartProcessFunc(startInfo);
            }
            return Task.Run(() =>
            {
                var proc = new Process
                {
                    StartInfo = startInfo,
                    EnableRaisingEvents = true
                };
                proc.Exited += process_Exited;
                proc.Start();
                // Both pipes are read while the child runs, so a child writing more than a pipe
                // holds does not block.
                if (startInfo.RedirectStandardOutput)
                    standardOutputReads.Add(proc, proc.StandardOutput.ReadToEndAsync());
                if (startInfo.RedirectStandardError)
                    proc.BeginErrorReadLine();
                return proc;
            });
        }

        /// <summary>
        /// Gets/sets delegate to create and start process.
        /// </summary>
        /// <example>
        /// manager.OnStartProcessFunc = startInfo =>
        /// {
        ///     var process = new Process
        ///     {
        ///         StartInfo = startInfo,
        ///         EnableRaisingEvents = true
        ///     };
        ///     process.Exited += process_Exited;
        ///     return Task.FromResult(process);
        /// }
        /// </example>
        public Func<ProcessStartInfo, Task<Process>> OnStartProcessFunc { get; set; }

        /// <summary>
        /// Shutdowns the process.
        /// If the status isn't <see cref="ProcessStatus.Unknown"/>, <see cref="ProcessStatus.ErrorStarting"/>,
        /// <see cref="ProcessStatus.UserLoggedOff"/>, <see cref="ProcessStatus.Exited"/> or
        /// <see cref="ProcessStatus.Terminated"/> the nothing will happen.
        /// </summary>
        public Task<ProcessStatus> ShutdownAsync()
        {
            return ShutdownAsync(CancellationToken.None);
        }

        /// <summary>
        /// Shutdowns the process.
        /// If the status isn't <see cref="ProcessStatus.Unknown"/>, <see cref="ProcessStatus.ErrorStarting"/>,
        /// <see cref="ProcessStatus.UserLoggedOff"/>, <see cref="ProcessStatus.Exited"/> or
        /// <see cref="ProcessStatus.Terminated"/> the nothing will happen.
        /// </summary>
        /// <param name="timeout">The shutdown timeout</param>
        public Task<ProcessStatus> ShutdownAsync(TimeSpan timeout)
        {
            // A zero timeout means waiting without a limit, not cancelling at once.
            return ShutdownAsync(timeout == TimeSpan.Zero ? CancellationToken.None : new CancellationTokenSource(timeout).Token);
        }

        /// <summary>
        /// Shutdowns the process.
        /// If the status isn't <see cref="ProcessStatus.Unknown"/>, <see cref="ProcessStatus.ErrorStarting"/>,
        /// <see cref="ProcessStatus.UserLoggedOff"/>, <see cref="ProcessStatus.Exited"/> or
        /// <see cref="ProcessStatus.Terminated"/> the nothing will happen.
        /// </summary>
        /// <param name="ct">The cancellation token timeout</param>
        public async Task<ProcessStatus> ShutdownAsync(CancellationToken ct)
        {
            TrackMethod("enter");
            IsFromAutoStart = false;
            Process proc;
            ProcessStatus newStatus;
            // Takes the process under processLock and clears the field, so a later exit event no
            // longer counts as the current process and cannot change the status.
            lock (processLock)
            {
                newStatus = status;
                proc = process;
                process = null;
            }
            if (proc == null || newStatus == ProcessStatus.Exited ||
                newStatus == ProcessStatus.Terminated || newStatus == ProcessStatus.UserLoggedOff)
            {
                TrackMethod($"leave no process: {newStatus}");
                return newStatus;
            }
            if (!proc.HasExited)
            {
                // The status it returns is written through SetStatusAsync. A Terminated result
                // reaches StatusChanged only if the status actually changed.
                newStatus = await OnShutdownAsync(proc, ct).ConfigureAwait(false);
            }
            else
            {
                proc.Exited -= process_Exited;
                proc.Dispose();
                TrackMethod("leave has exit");
                newStatus = ProcessStatus.Exited;
            }
            return await SetStatusAsync(newStatus, timestamp: FastDateTime.Now).ConfigureAwait(false);
        }

        /// <summary>
        /// Called when shutdown.
        /// </summary>
        /// <returns>A task.</returns>
        protected virtual async Task<ProcessStatus> OnShutdownAsync(Process proc, CancellationToken ct)
        {
            TrackMethod("enter");
            try
            {
                if (!proc.HasExited)
                {
                    TrackMethod("wait for exit");
                    // The exit handler completes this source. Cancellation or a timeout throws
                    // into the catch, which kills the process.
                    var result  = await processHasExitSource.Task.WithCancellation(ct).ConfigureAwait(false);
                    TrackMethod($"leave {result}");
                    return result;
                }
                else
                {
                    TrackMethod($"leave {status}");
                    return status;
                }
            }
            catch
            {
                try
                {
                    proc.Exited -= process_Exited;
                    // Exited is unhooked before Kill, so the killed process does not raise a
                    // second status change through the exit handler.
                    proc.Kill();
                }
                catch (Exception exc)
                {
                    TrackMethod(exc);
                }
                TrackMethod("leave process terminated");
                return ProcessStatus.Terminated;
            }
            finally
            {
                // Disposed in every case, so callers must not touch the process after this
                // returns.
                proc.Dispose();
            }
        }

        /// <summary>
        /// Compare with an other process.
        /// </summary>
        public int CompareTo(IProcessManager other)
        {
            if (this == other)
            {
                return 0;
            }
            if (other == null)
            {
                return 1;
            }
            return OnCompareTo(other);
        }

        protected virtual int OnCompareTo(IProcessManager other)
        {
            return CompareByName(other.Name);
        }

        protected int CompareByName(string otherName)
        {
            return string.Compare(Name, otherName, StringComparison.Ordinal);
        }

        protected int CompareByAssembly(string otherName, string otherAssemblyDirectory)
        {
            var result = string.Compare(Name, otherName, StringComparison.Ordinal);
            if (result != 0) return result;
            // Directories are compared only when both are known. Otherwise the names alone decide.
            if (string.IsNullOrEmpty(otherAssemblyDirectory) || string.IsNullOrEmpty(AssemblyDirectory)) return result;
            return string.Compare(AssemblyDirectory, otherAssemblyDirectory, StringComparison.Ordinal);
        }

        /// <summary>
        /// Try to create a process-manager instance from running process info.
        /// </summary>
        /// <param name="processInfo">The running process info</param>
        /// <param name="getProcessById">Returns <see cref="Process"/> with the specified processId</param>
        public bool TryCreateFromProcessInfo(ProcessInfo processInfo, Func<uint, Process> getProcessById)
        {
            if (string.IsNullOrEmpty(Name))
            {
                return false;
            }
            try
            {
                if(EqualsToProcessInfo(processInfo))
                {
                    // Blocks on the async attach. The empty catch turns any failure, including a
                    // missing process id, into false.
                    return AttachAsync(getProcessById(processInfo.ProcessId))
                            .Result == ProcessStatus.Running;
                }
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Check if assembly path match to process information.
        /// </summary>
        /// <param name="runningProcess">The running process info</param>
        public bool EqualsToProcessInfo(ProcessInfo runningProcess)
        {
            if (string.IsNullOrEmpty(Name))
            {
                return false;
            }
            try
            {
                return OnEqualsToProcessInfo(runningProcess);
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Check if assembly path match to process information.
        /// </summary>
        /// <param name="processInfo">The running process info</param>
        protected virtual bool OnEqualsToProcessInfo(ProcessInfo processInfo)
        {
            var commandLine = new CommandLine(processInfo.CommandLine);
            FileInfo processFileInfo;
            if (IsNetCoreProcess)
            {
                // The host must appear under exactly this name, so the check is case-sensitive and
                // expects the Windows file name.
                if (processInfo.Name != "dotnet.exe")
                    return false;
                if (string.IsNullOrEmpty(commandLine.FullText))
                    return false;
                // Handles both "dotnet app.dll" and "dotnet exec app.dll"; argument 0 is the host
                // itself.
                processFileInfo = new FileInfo(commandLine.Arguments[1] == "exec" ? commandLine.Arguments[2] : commandLine.Arguments[1]);
            }
            else
            {
                if(processInfo.ExecutablePath == null)
                {
                    // Fills in the caller's ProcessInfo as a side effect when the executable path
                    // is missing.
                    processInfo.ExecutablePath = commandLine.Arguments[0].Trim('"');
                }
                processFileInfo = new FileInfo(processInfo.ExecutablePath);
            }
            // The comparison ignores case. When no assembly is found, it compares against null and
            // yields false.
            return string.Equals(processFileInfo.FullName, GetAssemblyPath(), StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Try to create a process-manager instance from running process info.
        /// </summary>
        /// <param name="runningProcess">The running process info</param>
        /// <param name="getCommandLine">Returns the command line string with the specified process id.</param>
        public bool TryCreateFromProcess(Process runningProcess, Func<uint, string> getCommandLine)
        {
            if (string.IsNullOrEmpty(Name))
            {
                return false;
            }
            try
            {
                var commandLine = new CommandLine((uint)runningProcess.Id, getCommandLine);
                string assemblyFilePath;
                if (IsNetCoreProcess)
                {
                    if (string.IsNullOrEmpty(commandLine.FullText))
                        return false;
                    // Argument 0 is the dotnet host. The "exec" form is not handled here, unlike
                    // in OnEqualsToProcessInfo.
                    assemblyFilePath = commandLine.Arguments[1];
                }
                else
                {
                    assemblyFilePath = commandLine.Arguments[0];
                }
                OnCreateFromProcess(assemblyFilePath, commandLine);
                return AttachAsync(runningProcess).Result == ProcessStatus.Running;
            }
            catch
            {
            }
            return false;
        }

        protected virtual void OnCreateFromProcess(string assemblyFilePath, CommandLine commandLine)
        {
        }

        [Obsolete("This method is no longer invoked", true)]
        protected virtual void OnCreateFromProcess(string assemblyFilePath, Func<uint, string> getCommandLine)
        {
        }
    }
}
