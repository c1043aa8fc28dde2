using System;
using System.Threading.Tasks;

namespace RaldeRen.Communication.NetCommand;

/// <summary>
/// A stream whose data may still be growing on the remote side; Completion ends only when the
/// sender finishes, and Status tells how it ended.
/// </summary>
public interface IDynamicReadOnlyStream<T> : IReadOnlyStream<T>, IStreamBase, IDisposable
{
    /// <summary>
    /// Gets the task that represents the asynchronous operation.
    /// The stream on this side will be completed when the streaming is completed on the other side.
    /// </summary>
    Task Completion { get; }

    /// <summary>
    /// Gets the stream operation status.
    /// </summary>
    StreamOperationStatus Status { get; }

    event EventHandler<StreamChangedEventArgs> StreamChanged;
}

public interface IReadOnlyStream<T> : IStreamBase
{
    /// <summary>
    /// Returns up to count elements; the shown code does not fix what an exhausted stream returns.
    /// </summary>
    Task<T[]> ReadAsync(int count);
}

public interface IStreamBase
{
    long Length { get; }
    long Position { get; }
    bool CanSeek { get; }
    Task CloseAsync();
    Task<long> SeekAsync(long offset, System.IO.SeekOrigin origin);
}

public interface IStreamNetCommandService
{
    Task<TS[]> StreamReadAsync<TS>(ClientInfo recipient, Guid id, int count);
    Task<long> StreamSeekAsync(ClientInfo recipient, Guid id, long offset, System.IO.SeekOrigin origin);
    Task StreamCloseAsync(ClientInfo recipient, Guid id);
}

public interface IStreamNetCommandServiceClient : IStreamNetCommandService
{
    void AddStreamChangedEventHandler(ClientInfo recipient, Guid streamId, EventHandler<StreamChangedEventArgs> handler);
    void RemoveStreamChangedEventHandler(ClientInfo recipient, Guid streamId, EventHandler<StreamChangedEventArgs> handler);
}

/// <summary>
/// Stream commands start where AsyncCommandBase's custom range starts, and FirstCustomCommand marks
/// where stream-based services such as user authentication begin their own codes.
/// </summary>
public enum StreamCommandBase
{
    ReadAsync = (int)Commands.AsyncCommandBase.FirstCustomCommand,
    SeekAsync,
    CloseAsync,
    StreamChanged,

    CancelTask,

    FirstCustomCommand,
}

/// <summary>
/// The explicit values mirror the final states of a task: Running, then one of Completed, Canceled
/// or Faulted.
/// </summary>
public enum StreamOperationStatus
{
    Running = 0,
    Completed = 1,
    Canceled = 2,
    Faulted = 3,
}
