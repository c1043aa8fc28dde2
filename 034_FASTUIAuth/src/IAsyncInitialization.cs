/*
 * Exposes a task callers can await until asynchronous initialization completes.
 */
using System.Threading.Tasks;

namespace FAST.UI.Auth
{
    internal interface IAsyncInitialization
    {
        Task Initialization { get; }
    }
}
