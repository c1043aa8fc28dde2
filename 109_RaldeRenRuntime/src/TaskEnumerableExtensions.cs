using System.Collections.Generic;
using System.Threading.Tasks;

namespace RaldeRen.Runtime
{
    /// <summary>
    /// Awaits a sequence of tasks as one (the alarm server fans its calls out with Select).
    /// </summary>
    internal static class TaskEnumerableExtensions
    {
        public static Task WhenAll(this IEnumerable<Task> tasks) => Task.WhenAll(tasks);

        public static Task<T[]> WhenAll<T>(this IEnumerable<Task<T>> tasks) => Task.WhenAll(tasks);
    }
}
