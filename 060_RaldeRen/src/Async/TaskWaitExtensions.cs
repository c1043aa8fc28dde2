using System.Threading.Tasks;

namespace RaldeRen.Async
{
    /// <summary>
    /// Waits for a task from synchronous code and throws its own exception, not an AggregateException.
    /// </summary>
    public static class TaskWaitExtensions
    {
        public static T WaitAndUnwrapException<T>(this Task<T> task) => task.GetAwaiter().GetResult();

        public static void WaitAndUnwrapException(this Task task) => task.GetAwaiter().GetResult();
    }
}
