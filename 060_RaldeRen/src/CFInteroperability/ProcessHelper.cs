using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using RaldeRen.RuntimeManagement;

namespace RaldeRen.CFInteroperability
{
	public static class ProcessHelper
	{
		public static void RunOnce(string appName, Action mainProgram)
		{
			// Only one application instance may use the global Mutex
			using (new Mutex(false, appName, out bool isNew))
			{
				// The mutex is never acquired, only opened. If it already exists, mainProgram does
				// not run and the method returns silently. The name is freed when this process
				// disposes its handle.
				if (isNew)
				{
					mainProgram();
				}
			}
		}

		public static bool TryRunOnce(string appName, out IDisposable handle)
		{
			// When IsCrossPlatform is true, no mutex is created and success comes with a null
			// handle. A using block over that handle still works.
			if (Environment.OSVersion.IsCrossPlatform())
			{
				handle = default;
				return true;
			}

			// Only one application instance may use the global Mutex
			handle = new Mutex(false, appName, out bool isNew);
			// The caller must keep the handle for the application's lifetime. Disposing it lets
			// the next instance start.
			if (isNew)
			{
				return true;
			}
			// This process's handle to the existing mutex is closed so it does not keep the name
			// alive.
			handle.Dispose();
			handle = default;
			return false;
		}

		public static async Task RunOnce(string appName, Func<Task> mainProgram)
		{
			// Only one application instance may use the global Mutex
			using (new Mutex(false, appName, out bool isNew))
			{
				if (isNew)
				{
					// Awaiting inside using works because the mutex is never owned. Disposing it
					// on another thread after the await needs no ownership.
					await mainProgram().ConfigureAwait(false);
				}
			}
		}

		/// <summary>
		/// Make sure a process is stopped. Kills all running instances with the given name.
		/// </summary>
		/// <param name="processName">Name of the process. For example: EnsureProcess.exe</param>
		public static void EnsureTerminated(string processName)
		{
			// ProcessName carries no extension, so "EnsureProcess.exe" becomes "EnsureProcess".
			// The suffix check and the name match are both case-sensitive.
			var name = processName.EndsWith(".exe")
					   ? processName.Substring(0, processName.Length - 4)
					   : processName;
			foreach (var proc in Process.GetProcesses().Where(proc => proc.ProcessName == name))
			{
				// Kill does not wait, so processes may still be exiting when this returns.
				proc.Kill();
			}
		}

		/// <summary>
		/// [Obsolete] EnsureRunning is no longer supported
		/// </summary>
		[Obsolete("EnsureRunning is no longer supported", true)]
		public static void EnsureRunning(string processName)
		{
			// Any use fails to compile. Reaching it by reflection throws.
			throw new NotSupportedException("GetRunningProcess with multiple processNames wath never implemented");
		}

		/// <summary>
		/// [Obsolete] EnsureRunning is no longer supported
		/// </summary>
		[Obsolete("EnsureRunning is no longer supported", true)]
		public static void EnsureRunning(string processName, string arguments)
		{
			throw new NotSupportedException("GetRunningProcess with multiple processNames wath never implemented");
		}

		/// <summary>
		/// [Obsolete] EnsureRunning is no longer supported
		/// </summary>
		[Obsolete("EnsureRunning is no longer supported", true)]
		public static ProcessManager EnsureRunning(string processName, bool restartOnExited)
		{
			throw new NotSupportedException("GetRunningProcess with multiple processNames wath never implemented");
		}

		/// <summary>
		/// [Obsolete] EnsureRunning is no longer supported
		/// </summary>
		[Obsolete("EnsureRunning is no longer supported", true)]
		public static ProcessManager EnsureRunning(string processName, string arguments, bool restartOnExited)
		{
			throw new NotSupportedException("GetRunningProcess with multiple processNames wath never implemented");
		}

		[Obsolete("EnsureRunning is no longer supported", true)]
		internal static void EnsureRunning(ProcessManager processManager)
		{
			throw new NotSupportedException("GetRunningProcess with multiple processNames wath never implemented");
		}

		/// <summary>
		/// [Obsolete] EnsureRunning is no longer supported
		/// </summary>
		[Obsolete("EnsureRunning is no longer supported", true)]
		public static ProcessManager GetRunningProcess(string processName)
		{
			throw new NotSupportedException("GetRunningProcess with multiple processNames wath never implemented");
		}

		[Obsolete("EnsureRunning is no longer supported", true)]
		public static void EnsureTerminated(params string[] processNames)
		{
			throw new NotSupportedException("EnsureTerminated with multiple processNames wath never implemented");
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible")]
		[Obsolete("Not Supported use Generic class")]
		public class ProcessManager
		{
			public ProcessManager() { }
		}
	}
}
