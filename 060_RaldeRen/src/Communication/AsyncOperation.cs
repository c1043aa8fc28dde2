namespace RaldeRen.Communication;

/// <summary>
/// Defines a completed handler.
/// </summary>
/// <param name="asyncInfo">The async info.</param>
/// <param name="asyncStatus">The async status.</param>
public delegate void AsyncOperationWithProgressCompletedHandler<TResult, TProgress>(IAsyncOperationWithProgress<TResult, TProgress> asyncInfo, AsyncStatus asyncStatus);

/// <summary>
/// Defines a progress handler.
/// </summary>
/// <param name="asyncInfo">The async info.</param>
/// <param name="progressInfo">The progress info.</param>
public delegate void AsyncOperationProgressHandler<TResult, TProgress>(IAsyncOperationWithProgress<TResult, TProgress> asyncInfo, TProgress progressInfo);

/// <summary>
/// Defines a completed handler.
/// </summary>
/// <param name="asyncInfo">The async info.</param>
/// <param name="asyncStatus">The async status.</param>
public delegate void AsyncOperationCompletedHandler<TResult>(IAsyncOperation<TResult> asyncInfo, AsyncStatus asyncStatus);
