/*
 * Runs an async callback so that at most one run is in flight, folding calls made meanwhile into a
 * single follow-up run with the latest argument. Each run optionally waits Delay milliseconds
 * first, then waits until at least Pause milliseconds have passed since the callback started. Run,
 * Resume and the completion continuation share the skipped flag, last argument and running task
 * under one lock. Suspend holds back new runs only, while Cancel cancels the token used for the
 * waits and passed to the callback.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;

namespace RaldeRen.Runtime.Internals
{
    public class ThrottledTaskHandler
    {
        /// <summary>
        /// These adapters ignore the token and link no outside token.
        /// </summary>
        public ThrottledTaskHandler(Func<Task> runTaskFunc, int delay = 0, int pause = 0)
            : this((obj, ct) => runTaskFunc.Invoke(), CancellationToken.None, delay, pause)
        { }

        public ThrottledTaskHandler(Func<object, Task> runTaskFunc, int delay = 0, int pause = 0)
            : this((obj, ct) => runTaskFunc.Invoke(obj), CancellationToken.None, delay, pause)
        {

        }

        public ThrottledTaskHandler(Func<object, CancellationToken, Task> runTaskFunc, CancellationToken cancellationToken, int delay = 0, int pause = 0)
        {
            Delay = delay;
            Pause = pause;
            // Linking means either the caller's token or Cancel cancels the waits and the
            // callback.
            _cancellationTokenSource = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
            this.runTaskFunc = runTaskFunc;
        }

        public int Delay { get; }

        public int Pause { get; }

        public void Cancel()
        {
            _cancellationTokenSource.Cancel();
        }

        public void Suspend()
        {
            lock (taskLock)
            {
                stopped = true;
            }
        }

        public void Resume()
        {
            lock (taskLock)
            {
                stopped = false;
                // Starts a held-back run only when none is in flight; otherwise the completion
                // continuation picks it up.
                if (runCommandSkipped && _runningTask == null)
                {
                    runCommandSkipped = false;
                    CreateNewTask(_lastP);
                }
            }
        }

        public void Run(object p = null)
        {
            lock (taskLock)
            {
                if (_runningTask == null && !stopped)
                {
                    CreateNewTask(p);
                    return;
                }

                // Only the latest argument is kept: Run(a) starts, then Run(b) and Run(c) during
                // it lead to one follow-up run with c.
                _lastP = p;
                runCommandSkipped = true;
            }
        }

        private readonly Func<object, CancellationToken, Task> runTaskFunc;

        private object _lastP;

        private bool runCommandSkipped;

        private bool stopped;

        private readonly CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();

        private readonly Stopwatch runTaskStopwatch = new Stopwatch();

        private Task _runningTask = null;

        private readonly object taskLock = new object();

        private async Task RunTaskAsync(object p)
        {
            if (Delay > 0)
            {
                await Task.Delay(Delay, _cancellationTokenSource.Token).ConfigureAwait(false);
            }

            runTaskStopwatch.Restart();
            await runTaskFunc.Invoke(p, _cancellationTokenSource.Token).ConfigureAwait(false);
            runTaskStopwatch.Stop();

            // With Pause 500 and a 200 ms callback, the run waits 300 ms more; a 600 ms callback
            // gives no wait.
            var waittime = Pause - (int)runTaskStopwatch.ElapsedMilliseconds;
            if (waittime > 0)
            {
                await Task.Delay(waittime, _cancellationTokenSource.Token).ConfigureAwait(false);
            }
        }

        private void CreateNewTask(object p)
        {
            _runningTask = RunTaskAsync(p);
            // ContinueWith without options fires on success, fault or cancellation, so a cancelled
            // wait still frees the slot for the next run.
            _runningTask.ContinueWith(t =>
            {
                lock (taskLock)
                {
                    _runningTask = null;
                    if (runCommandSkipped && !stopped)
                    {
                        runCommandSkipped = false;
                        CreateNewTask(_lastP);
                    }
                }
                return;
            });
        }
    }

    /// <summary>
    /// Boxes the struct argument on Run and casts it back to T before calling the callback.
    /// </summary>
    public class ThrottledTaskHandler<T> : ThrottledTaskHandler where T : struct
    {
        public ThrottledTaskHandler(Func<T, Task> runTaskFunc, int delay = 0, int pause = 0)
            : base((obj) => runTaskFunc.Invoke((T)obj), delay, pause)
        { }

        public ThrottledTaskHandler(Func<T, CancellationToken, Task> runTaskFunc, CancellationToken cancellationToken, int delay = 0, int pause = 0)
            : base((obj, ct) => runTaskFunc.Invoke((T)obj, ct), cancellationToken, delay, pause)
        { }

        public void Run(T p)
        {
            base.Run(p);
        }
    }
}
