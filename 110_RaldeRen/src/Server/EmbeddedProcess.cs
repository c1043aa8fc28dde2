using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Management;
using System.Threading;
using System.Threading.Tasks;
using RaldeRen.ProcessManagement;
using RaldeRen.Communication;
using RaldeRen.Runtime;
using RaldeRen.Runtime.Shared;

namespace RaldeRen.Server
{
	public class EmbeddedProcess : ProcessManager<EmbeddedProcessParameters>
	{
		private TaskCompletionSource<bool> processExited;

		/// <summary>
		/// Gets a valid embedded process, which represents a running RaldeRen. Returns <c>null</c> if there isn't any running.
		/// </summary>
		/// <returns>Returns <c>null</c> if no process is running. Otherwise a valid instance of this process manager is returend.</returns>
		public static async Task<(EmbeddedProcess raldeRenMgrProcess, Process cfgServerProcess)> GetRunningAsync(
			TorrerelRegistryKeys torrerelRegistryKeys, string comServerName, string cfgServerName)
		{
			// only check for EXE-Files, they may have the same name as DLLs.
			Process[] raldeRenMgrProcesses = Process.GetProcessesByName(comServerName);
			// Without a running manager process, neither process is looked up.
			if (raldeRenMgrProcesses.IsNullOrEmpty())
			{
				return (null, null);
			}

			Process[] cfgServerProcesses = Process.GetProcessesByName(cfgServerName);
			// The WMI snapshot is taken once and shared by both lookups.
			var procList = GetProcessCommandLineList();

			EmbeddedProcess raldeRenMgrProcess = await GetEmbeddedProcAsync(raldeRenMgrProcesses, procList, torrerelRegistryKeys.GetRaldeRenManagerDirectory().ToLowerInvariant()).ConfigureAwait(false);
			// Directory strings are lowered because the WMI paths in procList were lowered too;
			// matching is by substring.
			EmbeddedProcess cfgServerProcess = await GetEmbeddedProcAsync(cfgServerProcesses, procList, (TorrerelRegistryKeys.GetSybeRenMainDirectory() + @"RaldeRen 7\Common").ToLowerInvariant()).ConfigureAwait(false);

			return (raldeRenMgrProcess, cfgServerProcess?.Process);
		}

		/// <summary>
		/// Returns the first process that is running, was started with -embedding and lives under
		/// productDirectory; any exception yields null.
		/// </summary>
		private static async Task<EmbeddedProcess> GetEmbeddedProcAsync(Process[] processes, IReadOnlyDictionary<uint, (string cmdLine, string path)> procList, string productDirectory)
		{
			EmbeddedProcess result = new EmbeddedProcess();
			try
			{
				foreach (Process proc in processes)
				{
					// result is reattached to each candidate in turn, so the returned instance
					// refers to the process that passed every check.
					if (await result.AttachAsync(proc).ConfigureAwait(false) != ProcessStatus.Running) { continue; }
					if (!procList.TryGetValue((uint)proc.Id, out (string cmdLine, string exePath) list)) { continue; }
					if (!list.cmdLine.Contains("-embedding")) { continue; }
					if (!list.exePath.Contains(productDirectory)) { continue; }
					return result;
				}
			}
			catch
			{
				// ignored
			}
			return null;
		}

		/// <summary>
		/// Processes whose command line or path WMI cannot report, such as those of other sessions
		/// or with restricted access, are left out.
		/// </summary>
		private static Dictionary<uint, (string cmdLine, string path)> GetProcessCommandLineList()
		{
			var result = new Dictionary<uint, (string, string)>();

			foreach (ManagementObject p in new ManagementClass("Win32_Process").GetInstances())
			{
				uint procId = (uint)p["ProcessId"];
				string cmdLine = (string)p["CommandLine"];
				string procPath = (string)p["ExecutablePath"];
				if (!string.IsNullOrEmpty(cmdLine) && !string.IsNullOrEmpty(procPath)) result.Add(procId, (cmdLine.ToLowerInvariant(), procPath.ToLowerInvariant()));
			}
			return result;
		}

		/// <summary>
		/// Asynchronously waits until the supplied process has exited.
		/// </summary>
		/// <param name="timeout">The maximum time to wait until returning with a failure result.</param>
		/// <returns>Returns <c>true</c> if the process has exited. <c>false</c> otherwise.</returns>
		public async Task<bool> WaitForExitAsync(TimeSpan timeout)
		{
			// A process that is not running counts as already exited.
			if (Status != ProcessStatus.Running) { return true; }

			try
			{
				// Continuations run asynchronously, so SetResult in the exit callback does not run
				// the awaiting code inline on that thread.
				processExited = new TaskCompletionSource<bool>(TaskContinuationOptions.RunContinuationsAsynchronously);
				return await processExited.Task.WithCancellation(new CancellationTokenSource(timeout).Token);
			}
			catch
			{
				// The timeout cancellation also lands here and reports false.
				return false;
			}
		}

		/// <summary>
		/// Called when a process has exited.
		/// </summary>
		/// <param name="proc">Instance of the exited process.</param>
		/// <param name="current">Indicates whehter or not the exited process is the current one.</param>
		protected override Task<ProcessStatus> OnProcessHasExitedAsync(Process proc, bool current = true)
		{
			// Only the current process completes the wait; if WaitForExitAsync has not been
			// called, processExited is null and nothing happens.
			if (current) { processExited?.SetResult(true); }
			return base.OnProcessHasExitedAsync(proc, current);
		}
	}
}
