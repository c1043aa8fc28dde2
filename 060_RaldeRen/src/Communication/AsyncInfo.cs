using System;

namespace RaldeRen.Communication;

/// <summary>
/// Provides support for an asynchronous operation.
/// </summary>
public interface IAsyncInfo
{
    /// <summary>
    /// The status.
    /// </summary>
    AsyncStatus Status { get; }

    /// <summary>
    /// Returns the thrown exception if any.
    /// </summary>
    Exception Exception { get; }
}

/// <summary>
/// Defines async actions.
/// </summary>
public interface IAsyncAction : IAsyncInfo
{
    /// <summary>
    /// Waits for the results.
    /// </summary>
    void GetResults();

    /// <summary>
    /// The completed event.
    /// </summary>
    AsyncActionCompletedHandler Completed { get; set; }
}

/// <summary>
/// Defines async operations with progress.
/// </summary>
public interface IAsyncOperationWithProgress<TResult, TProgress> : IAsyncInfo
{
    /// <summary>
    /// Returns the result.
    /// </summary>
    /// <returns>The result.</returns>
    TResult GetResults();

    /// <summary>
    /// The completed event.
    /// </summary>
    AsyncOperationWithProgressCompletedHandler<TResult, TProgress> Completed { get; set; }

    /// <summary>
    /// The progress event.
    /// </summary>
    AsyncOperationProgressHandler<TResult, TProgress> Progress { get; set; }
}

/// <summary>
/// Defines async operations.
/// </summary>
/// <typeparam name="TResult"></typeparam>
public interface IAsyncOperation<TResult> : IAsyncInfo
{
    /// <summary>
    /// Returns the result.
    /// </summary>
    /// <returns>The result.</returns>
    TResult GetResults();

    /// <summary>
    /// The completed event.
    /// </summary>
    AsyncOperationCompletedHandler<TResult> Completed { get; set; }
}
