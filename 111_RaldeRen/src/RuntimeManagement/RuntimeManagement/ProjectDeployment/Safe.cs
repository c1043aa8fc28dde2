using System;
using System.Threading.Tasks;

namespace RaldeRen.RuntimeManagement.RuntimeManagement.ProjectDeployment
{
    /// <devdoc>
    /// <para>Methodenklasse die den aufgerufenen Code absichert
    /// und Exceptions abfängt. Eignet sich hervorragend zum
    /// Aufruf im Finalizer.
    /// </para>
    /// </devdoc>
    internal static class Safe
    {
        /// <summary>
        /// Awaits the task, so both an exception thrown while creating it and a fault of the
        /// awaited task are caught; returns that exception, or null on success.
        /// </summary>
        public static async Task<Exception> InvokeActionAsync(Func<Task> taskFunc)
        {
            try
            {
                await taskFunc();
            }
            catch (Exception exception)
            {
                return exception;
            }

            return null;
        }

        /// <summary>
        /// Runs the action on the thread pool via Task.Run and reports its exception in the same
        /// way.
        /// </summary>
        public static Task<Exception> InvokeActionAsync(Action action)
        {
            return InvokeActionAsync(() => Task.Run(action));
        }

        /// <summary>
        /// Returns true with a null exception when the action completes, otherwise false with the
        /// caught exception.
        /// </summary>
        public static bool InvokeAction(Action action, out Exception exception)
        {
            exception = null;

            try
            {
                // call the code to run safely
                action();
            }
            catch (Exception e)
            {
                exception = e;
            }

            return exception == null;
        }

        private static Exception SafeInvokeAction(Action action)
        {
            InvokeAction(action, out var exception);
            return exception;
        }

        /// <summary>
        /// On failure, result keeps default(T), so callers must check the return value before using
        /// it.
        /// </summary>
        private static bool SafeInvokeFunction<T>(Func<T> func, out T result, out Exception exception)
        {
            result = default(T);
            exception = null;

            try
            {
                // call the code to run safely
                result = func();
            }
            catch (Exception e)
            {
                exception = e;
            }

            return exception == null;
        }
    }
}
