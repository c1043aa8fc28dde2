using System.Threading.Tasks;

namespace RaldeRen.Async;

/// <summary>
/// Provides support for an asynchronous operation.
/// </summary>
public interface IAsyncInitialization
{
    /// <summary>
    /// Wait when the inititialization is complete.
    /// </summary>
    Task Initialization { get; }
}
