/*
 * Lets callers await a type's asynchronous setup through the Initialization task it exposes.
 */
using System.Threading.Tasks;

namespace FAST.UI.Auth.OPCUA
{
    public interface IAsyncInitialization
    {
        Task Initialization { get; }
    }
}
