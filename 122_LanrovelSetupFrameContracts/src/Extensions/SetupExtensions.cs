namespace Lanrovel.Setup.Frame.Contracts.Extensions
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using Prism.Events;

    /// <summary>
    /// Helpers of the setup frame pages.
    /// </summary>
    public static class SetupExtensions
    {
        /// <summary>
        /// Logs a fault of the task when it ends.
        /// </summary>
        public static void HandleTaskEnd(this Task task, ISetupController controller)
        {
            task.ContinueWith(t => LogFault(t, controller), TaskContinuationOptions.OnlyOnFaulted);
        }

        /// <summary>
        /// Hands the result of the task to <paramref name="onResult"/> when it ends, or logs its fault.
        /// </summary>
        public static void HandleTaskEnd<T>(this Task<T> task, ISetupController controller, Action<T> onResult)
        {
            task.ContinueWith(t =>
            {
                if (t.IsFaulted)
                {
                    LogFault(t, controller);
                }
                else if (!t.IsCanceled)
                {
                    onResult(t.Result);
                }
            });
        }

        /// <summary>
        /// Gets the thread option for subscribers: the UI thread where there is one.
        /// </summary>
        public static ThreadOption GetValidThreadOption(this IEventAggregator eventAggregator)
        {
            return SynchronizationContext.Current != null ? ThreadOption.UIThread : ThreadOption.PublisherThread;
        }

        /// <summary>
        /// Gets a value indicating whether the package is installed and so can be removed.
        /// </summary>
        public static bool IsRemovable(this ISetupPackage package)
        {
            return package.CurrentState == PackageStateType.Present;
        }

        private static void LogFault(Task task, ISetupController controller)
        {
            controller?.Log(task.Exception?.GetBaseException().ToString(), LogLevelType.Error);
        }
    }
}
