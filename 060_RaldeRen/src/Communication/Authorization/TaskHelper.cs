using System;
using System.Threading.Tasks;

namespace RaldeRen.Communication.Authorization;

/// <summary>
/// Provides helper methods for tasks.
/// </summary>
public static class TaskHelper
{
    /// <summary>
    /// This method exists to work around Mono's behavior in malformed async methods. By calling a non-async method,
    /// and therefore calling an appropriate async-method to handle failures, the exception is never thrown to the
    /// async-method and instead is returned via Task.FromException
    /// </summary>
    /// <param name="taskFunc">
    /// Function which returns the task to which to attach.</param>
    /// <returns>
    /// A Task.
    /// </returns>
    public static Task SafeInvokeWithoutAwaitingAsync(Func<Task> taskFunc)
    {
        // Converts a synchronous throw from taskFunc into a faulted task, so callers see errors
        // only when awaiting.
        try
        {
            return taskFunc();
        }
        catch (Exception exc)
        {
            return Task.FromException(exc);
        }
    }

    /// <summary>
    /// This method exists to work around Mono's behavior in malformed async methods. By calling a non-async method,
    /// and therefore calling an appropriate async-method to handle failures, the exception is never thrown to the
    /// async-method and instead is returned via Task.FromException
    /// </summary>
    /// <typeparam name="T">The return type of the task.</typeparam>
    /// <param name="taskFunc">
    /// Function which returns the task to which to attach.</param>
    /// <returns>
    /// A Task with return type <typeparamref name="T"/>.
    /// </returns>
    public static Task<T> SafeInvokeWithoutAwaitingAsync<T>(Func<Task<T>> taskFunc)
    {
        // Generic form with the same throw-to-faulted-task rule.
        try
        {
            return taskFunc();
        }
        catch (Exception exc)
        {
            return Task.FromException<T>(exc);
        }
    }
}
