/*
 * Adapts Task<T> to the IAsyncOperation interface, either passing the task's result through or
 * converting it with a supplied function when results are read. Both adapters work out their
 * status from the task on each read and report completion through a task continuation.
 */
using System;
using System.Threading.Tasks;
using RaldeRen.Communication;

namespace RaldeRen.Runtime
{
	public static class TaskExtensions
	{
		public static IAsyncOperation<TRes> ConvertToAsyncOperation<T, TRes>( this Task<T> task, Func<T, TRes> convertFunc )
		{
			return new AsyncOperationTaskConverter<T, TRes>( task, convertFunc );
		}

		public static IAsyncOperation<T> TaskToAsyncOperation<T>( this Task<T> task )
		{
			return new AsyncOperation<T>( task );
		}

		internal class AsyncOperation<T> : IAsyncOperation<T>
		{
			private Task<T> baseTask;

			internal AsyncOperation( Task<T> task )
			{
				baseTask = task;
			}

			public AsyncStatus Status
			{
				get
				{
					// Success maps to Completed, a fault to Error and cancellation to Canceled;
					// any other state, still waiting or running, maps to Started.
					if (baseTask.Status == TaskStatus.RanToCompletion)
						return AsyncStatus.Completed;
					else if (baseTask.IsFaulted)
						return AsyncStatus.Error;
					else if (baseTask.IsCanceled)
						return AsyncStatus.Canceled;
					else
						return AsyncStatus.Started;
				}
			}

			public Exception Exception
			{
				get
				{
					return baseTask.Exception;
				}
			}

			/// <summary>
			/// Task.Result blocks until the task finishes and throws AggregateException if it
			/// faulted or was canceled.
			/// </summary>
			public T GetResults()
			{
				return baseTask.Result;
			}

			public AsyncOperationCompletedHandler<T> Completed
			{
				get
				{
					// Only assigning a handler is supported; each assignment adds a continuation
					// that calls the handler with the status once the task ends, whatever the
					// outcome.
					throw new NotSupportedException();
				}

				set
				{
					baseTask.ContinueWith( t =>
					{
						if (value != null)
							value( this, Status );
					} );
				}
			}
		}

		internal class AsyncOperationTaskConverter<T, TRes> : IAsyncOperation<TRes>
		{
			private Task<T> baseTask;
			private readonly Func<T, TRes> convertFunc;

			internal AsyncOperationTaskConverter( Task<T> task, Func<T, TRes> convertFunc )
			{
				this.convertFunc = convertFunc;
				this.baseTask = task;
			}

			public AsyncStatus Status
			{
				get
				{
					if (baseTask.Status == TaskStatus.RanToCompletion)
						return AsyncStatus.Completed;
					else if (baseTask.IsFaulted)
						return AsyncStatus.Error;
					else if (baseTask.IsCanceled)
						return AsyncStatus.Canceled;
					else
						return AsyncStatus.Started;
				}
			}

			public Exception Exception
			{
				get
				{
					return baseTask.Exception;
				}
			}

			public TRes GetResults()
			{
				// The conversion runs on every call, after blocking on the task's result.
				return convertFunc( baseTask.Result );
			}

			public AsyncOperationCompletedHandler<TRes> Completed
			{
				get
				{
					throw new NotSupportedException();
				}

				set
				{
					baseTask.ContinueWith( t =>
					{
						if (value != null)
							value( this, Status );
					} );
				}
			}
		}
	}
}
