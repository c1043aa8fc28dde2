/*
 * Presents an IAsyncOperation of one result type as an operation of another type, converting the
 * result only when it is read. Status and Exception pass straight through to the wrapped
 * operation. Setting Completed stores the handler and hooks the wrapped operation, so its
 * completion is reported with the wrapper as sender.
 */
using System;
using RaldeRen.Communication;

namespace RaldeRen.Runtime
{
  public static class AsyncOperationConversionExtensions
  {
    public static IAsyncOperation<TOut> ToAsyncOperation<TOut, TIn>(this IAsyncOperation<TIn> asyncOperation, Func<TIn, TOut> convertFunc)
    {
      return new AsyncOperationConversion<TOut, TIn>(asyncOperation, convertFunc);
    }
  }

  public class AsyncOperationConversion<TOut, TIn> : IAsyncOperation<TOut>
  {
    private readonly Func<TIn, TOut> convertFunc;
    private readonly IAsyncOperation<TIn> asyncOperation;
    private AsyncOperationCompletedHandler<TOut> completed;

    internal AsyncOperationConversion(IAsyncOperation<TIn> asyncOperation, Func<TIn, TOut> convertFunc)
    {
      this.convertFunc = convertFunc;
      this.asyncOperation = asyncOperation;
    }

    public AsyncOperationCompletedHandler<TOut> Completed
    {
      get => completed;
      set
      {
        completed = value;
        // Hooking happens on each assignment, and only here, so completion is forwarded only after
        // a handler has been set.
        asyncOperation.Completed = OnCompleted;
      }
    }

    public AsyncStatus Status => asyncOperation.Status;

    public Exception Exception => asyncOperation.Exception;

    public TOut GetResults()
    {
      // The conversion runs again on every call; its result is not cached.
      return convertFunc(asyncOperation.GetResults());
    }

    private void OnCompleted(IAsyncOperation<TIn> asyncInfo, AsyncStatus asyncStatus)
    {
      completed(this, asyncStatus);
    }
  }
}
