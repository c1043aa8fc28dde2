using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Threading.Tasks;
using RaldeRen.RuntimeManagement;

namespace RaldeRen.Runtime.Internals.Extensions;

public static class TaskEx
{
    private static bool? runSequential;
    /// <summary>
    /// Gets whether tasks are run one after another instead of in parallel, as read once from the application settings.
    /// </summary>
    public static bool RunSequential => runSequential ??= (bool.TryParse(ConfigurationManager.AppSettings["Tasks.RunSequential"], out var value) && value);

    /// <summary>
    /// Creates a task that will complete when all of the supplied tasks have completed and depending of <see cref="RunSequential"/>
    /// also runs them in sequence.
    /// </summary>
    /// <param name="tasks">The tasks to wait on for completion.</param>
    /// <returns>A task that represents the completion of all of the supplied tasks.</returns>
    internal static Task WhenAll(IEnumerable<Task> tasks)
    {
        // The tasks may already be running, so sequential mode only awaits them in order. The
        // first fault stops the awaiting, and later tasks are not observed.
        return RunSequential ? RunAllSequential(tasks) : Task.WhenAll(tasks);
    }

    /// <summary>
    /// Creates a task that will complete when all of the supplied tasks have completed and depending of <see cref="RunSequential"/>
    /// also runs them in sequence.
    /// </summary>
    /// <param name="tasks">The tasks to wait on for completion.</param>
    /// <returns>A task that represents the completion of all of the supplied tasks.</returns>
    internal static Task<T[]> WhenAll<T>(IEnumerable<Task<T>> tasks)
    {
        return RunSequential ? RunAllSequential<T>(tasks) : Task.WhenAll(tasks);
    }

    public static Task<RemServerRuntimeStatus> ContinueWhenAll(Task<StatusInfo>[] startTasks, Func<Task<StatusInfo>[], RemServerRuntimeStatus> handleStartServersResult)
    {
        // In both modes, handleStartServersResult receives every start task, including faulted
        // ones.
        return RunSequential ? RunAllSequential(startTasks, handleStartServersResult) : Task.Factory.ContinueWhenAll(startTasks, handleStartServersResult);
    }

    private static async Task<RemServerRuntimeStatus> RunAllSequential(Task<StatusInfo>[] startTasks, Func<Task<StatusInfo>[], RemServerRuntimeStatus> handleStartServersResult)
    {
        foreach (var task in startTasks)
        {
            // task might throw; the result handler evaluates the completed tasks
            try
            {
                _ = await task.ConfigureAwait(false);
            }
            catch { }

        }
        return handleStartServersResult(startTasks);
    }

    private static async Task RunAllSequential(IEnumerable<Task> tasks)
    {
        foreach (var task in tasks)
        {
            await task.ConfigureAwait(false);
        }
    }

    private static async Task<T[]> RunAllSequential<T>(IEnumerable<Task<T>> tasks)
    {
        // The input is materialized once so a lazy sequence is not enumerated, or its tasks
        // created, twice.
        var tasksArray = tasks as Task<T>[] ?? tasks.ToArray();
        var results = new List<T>(tasksArray.Length);
        foreach (var task in tasksArray)
        {
            results.Add(await task.ConfigureAwait(false));
        }

        return results.ToArray();
    }
}
