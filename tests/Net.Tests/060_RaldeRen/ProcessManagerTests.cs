/*
 * Starts real system programs (sleep and seq) as child processes through a ProcessManager subclass
 * whose parameters give the program its single argument. The tests check the order of status
 * changes over two starts, stopping by shutdown, and that output much larger than a pipe holds
 * does not block the child. A last test checks that a string is parsed into a nullable int
 * property.
 */
using RaldeRen.ProcessManagement;
using RaldeRen.Runtime;
using Xunit;

namespace Net.Tests.RaldeRenCore
{
    public class ProcessManagerTests
    {
        /// <summary>Arguments of the child: the seconds "sleep" waits.</summary>
        private class SleepParameters : ProcessParameters
        {
            public string Seconds { get; set; }

            protected override bool OnSetPropertyFromArgument(string argument, string value) => false;

            /// <summary>
            /// Seconds is the only argument, giving "sleep 0.2", "sleep 60" or "seq 100000".
            /// </summary>
            protected override void OnAddArgumentsToList(IList<string> arguments) => arguments.Add(Seconds);
        }

        private class SleepProcessManager : ProcessManager<SleepParameters>
        {
            public SleepProcessManager(string directory, string name = "sleep")
            {
                // The program's file name, looked up in the given directory.
                Name = name;
                SetAssemblyDirectory(directory);
                Parameters = new SleepParameters();
            }
        }

        private static bool IsAlive(int processId)
        {
            try
            {
                // GetProcessById throws ArgumentException when no process has the id, which counts
                // as gone.
                using var process = System.Diagnostics.Process.GetProcessById(processId);
                return !process.HasExited;
            }
            catch (ArgumentException)
            {
                return false;
            }
        }

        /// <summary>
        /// The first of the two directories that holds sleep, or null if neither does; the seq test
        /// assumes seq lives in that same directory.
        /// </summary>
        private static string SleepDirectory => new[] { "/bin", "/usr/bin" }.FirstOrDefault(d => File.Exists(Path.Combine(d, "sleep")));

        [Fact]
        public async Task StartsWatchesAndStopsChildProcessAndReportsStatusChanges()
        {
            Assert.NotNull(SleepDirectory);
            var manager = new SleepProcessManager(SleepDirectory);
            var changes = new List<(ProcessStatus From, ProcessStatus To)>();
            var exited = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            manager.StatusChanged += (s, e) =>
            {
                lock (changes)
                {
                    changes.Add((e.PreviousStatus, e.CurrentStatus));
                }
                if (e.CurrentStatus == ProcessStatus.Exited)
                {
                    exited.TrySetResult(true);
                }
            };

            // A child that ends by itself is seen to exit.
            manager.Parameters.Seconds = "0.2";
            Assert.Equal(ProcessStatus.Running, await manager.StartAsync());
            // Up to 20 seconds for the first child to be reported as Exited.
            Assert.Same(exited.Task, await Task.WhenAny(exited.Task, Task.Delay(TimeSpan.FromSeconds(20))));

            // Started again, a child that would run long is stopped.
            manager.Parameters.Seconds = "60";
            Assert.Equal(ProcessStatus.Running, await manager.StartAsync());
            // Taken before shutdown so the child's end can be checked afterwards.
            var childId = manager.Process.Id;
            // Shutdown allows 500 ms before the result is reported as Terminated.
            Assert.Equal(ProcessStatus.Terminated, await manager.ShutdownAsync(TimeSpan.FromMilliseconds(500)));
            // Kill only signals the child; it is gone shortly after.
            for (var i = 0; i < 50 && IsAlive(childId); i++)
            {
                await Task.Delay(100);
            }
            Assert.False(IsAlive(childId));

            lock (changes)
            {
                // The second start passes through Restarted rather than Started.
                Assert.Equal(new[]
                {
                    (ProcessStatus.Unknown, ProcessStatus.Started),
                    (ProcessStatus.Started, ProcessStatus.Running),
                    (ProcessStatus.Running, ProcessStatus.Exited),
                    (ProcessStatus.Exited, ProcessStatus.Restarted),
                    (ProcessStatus.Restarted, ProcessStatus.Running),
                    (ProcessStatus.Running, ProcessStatus.Terminated),
                }, changes);
            }
        }

        [Fact]
        public async Task HiddenChildWritingMoreThanAPipeHoldsRunsToItsEnd()
        {
            // "seq 100000" writes some 600 kB, far more than a pipe holds.
            var manager = new SleepProcessManager(SleepDirectory, "seq");
            var exited = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            // Completes the wait when the manager reports the child's exit.
            manager.ProcessHasExit = id => exited.TrySetResult(true);
            manager.Parameters.Seconds = "100000";
            Assert.Equal(ProcessStatus.Running, await manager.StartAsync());
            var ended = exited.Task == await Task.WhenAny(exited.Task, Task.Delay(TimeSpan.FromSeconds(10)));
            var childId = manager.Process?.Id;
            // A child that has not ended is shut down, so no process is left behind.
            if (!ended) await manager.ShutdownAsync(TimeSpan.FromMilliseconds(500));
            Assert.True(ended, $"child {childId} blocked");
            // The captured output ends with the last two lines, so the whole output was read.
            Assert.EndsWith("99999\n100000\n", manager.StandardOutput);
        }

        private class PortParameters
        {
            public int? Port { get; set; }
        }

        [Fact]
        public void NullableNumberParameterTakesItsValue()
        {
            var target = new PortParameters();
            // The string "7100" is converted into the int? property.
            Assert.True(typeof(PortParameters).GetProperty(nameof(PortParameters.Port)).TrySetPropertyValue("7100", target));
            Assert.Equal(7100, target.Port);
        }
    }
}
