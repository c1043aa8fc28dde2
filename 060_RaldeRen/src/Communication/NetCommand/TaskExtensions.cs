/*
 * Provides Task helpers for the async response code. TryGetResultValue reads a task's result by
 * reflection without knowing its generic type and caches the Result property per task type.
 * ToAsyncStatus maps a TaskStatus onto the AsyncStatus sent in completion responses.
 */
using System;
using System.Collections.Concurrent;
using System.Reflection;
using System.Threading.Tasks;

namespace RaldeRen.Communication.NetCommand
{
    public static class TaskExtensions
    {
        /// <summary>
        /// A null value is cached for types without Result, so each type is examined only once.
        /// </summary>
        private static readonly ConcurrentDictionary<Type, PropertyInfo?> resultPropertyInfos = new ConcurrentDictionary<Type, PropertyInfo?>();

        /// <summary>
        /// Gets Result of task if there is one. Empty for Task withour result.
        /// </summary>
        public static bool TryGetResultValue(this Task task, out object? result, Func<object?, object?>? handleResult = null)
        {
            result = null;
            var taskType = task.GetType();

            var resultProperty = resultPropertyInfos.GetOrAdd(taskType, _ => taskType.GetProperty("Result"));
            if (resultProperty == null)
            {
                return false;
            }

            var taskResult = resultProperty?.GetValue(task);
            // A task typed over the framework's internal VoidTaskResult has a Result property but
            // no real value, so it is reported as having none.
            if (taskResult?.GetType().FullName == "System.Threading.Tasks.VoidTaskResult")
            {
                return false;
            }

            if (handleResult != null)
            {
                taskResult = handleResult(taskResult);
            }

            result = taskResult;
            return true;
        }

        /// <summary>
        /// The default arm maps any status not listed to Error.
        /// </summary>
        public static AsyncStatus ToAsyncStatus(this Task task)
        {
            // Tasks still waiting to be scheduled map to Started, like Created and Running.
            return task.Status switch
            {
                TaskStatus.Created => AsyncStatus.Started,
                TaskStatus.WaitingForActivation => AsyncStatus.Started,
                TaskStatus.WaitingToRun => AsyncStatus.Started,
                TaskStatus.Running => AsyncStatus.Started,
                TaskStatus.WaitingForChildrenToComplete => AsyncStatus.Started,
                TaskStatus.RanToCompletion => AsyncStatus.Completed,
                TaskStatus.Canceled => AsyncStatus.Canceled,
                TaskStatus.Faulted => AsyncStatus.Error,
                _ => AsyncStatus.Error,
            };
        }
    }
}
