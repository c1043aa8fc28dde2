/*
 * Attaches continuations to tasks that run only when the task faults. Neither method waits for the
 * task or returns the continuation.
 */
using System;
using System.Threading.Tasks;
using RaldeRen.Diagnostics;

namespace RaldeRen.Runtime
{
    public static class VoidTaskExtensions
    {
        public static void HandleErrors(this Task task)
        {
            task.ContinueWith((t) =>
            {
                // do nothing
            }, TaskContinuationOptions.OnlyOnFaulted);
        }

        /// <summary>
        /// The fault is written to traceSource as the task's AggregateException, whereas the first
        /// overload runs an empty continuation.
        /// </summary>
        public static void HandleErrors<T>(this Task task, DebugTraceSource<T> traceSource)
            where T : System.IConvertible
        {
            task.ContinueWith((t) =>
            {
                traceSource.Write(t.Exception);
            }, TaskContinuationOptions.OnlyOnFaulted);
        }
    }
}
