/*
 * Runs a delegate on a thread-pool thread and exposes it through the IAsyncResult begin/end
 * pattern. BeginInvokeExt builds an AsyncResult, whose constructor queues the work straight away.
 * The worker stores either the return value or the unwrapped exception, then marks completion,
 * signals the wait handle if one exists and calls the callback, all under thisLock. EndInvokeExt
 * waits on a wait handle that is created only when first needed, then returns the result or
 * rethrows the stored exception. Every shared field is read and written under that same lock.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;

namespace RaldeRen.CFInteroperability
{
	public static class DelegateExtensions
	{
		[Obsolete("Think about using tasks or async await!")]
		public static IAsyncResult BeginInvokeExt(this Delegate del, AsyncCallback callback, object state, params object[] arguments)
		{
			return new AsyncResult(del, callback, state, arguments);
		}

		[Obsolete("Think about using tasks or async await!")]
		public static object EndInvokeExt(this Delegate del, IAsyncResult asyncResult)
		{
			// Only results produced by BeginInvokeExt are accepted; the del argument itself is
			// never consulted.
			if ((asyncResult is AsyncResult result) == false)
			{
				throw new InvalidOperationException("Wrong async result");
			}
			return result.End();
		}

		class AsyncResult : IAsyncResult
		{
			bool isCompleted;
			/// <summary>
			/// Stays null until AsyncWaitHandle or End asks for it, so calls that never wait never
			/// allocate an event.
			/// </summary>
			ManualResetEvent asyncWaitHandle;
			AsyncCallback callback;
			object state;
			Exception exception;
			object result;
			string traceString;

			object thisLock = new object();

			/// <summary>
			/// Calls to these methods are compiled away unless the TraceAsyncResult symbol is
			/// defined.
			/// </summary>
			[Conditional("TraceAsyncResult")]
			void InitTrace(Delegate @delegate)
			{
				if (@delegate.Method.IsAbstract)
				{
					traceString = "{0} {1} - AsyncResult abstract method has return type " + @delegate.Method.ReturnType.Name + " thread {2}";
				}
				else
				{
					traceString = "{0} {1} - AsyncResult " + @delegate.Method.Name + " thread {0}";
				}
			}

			[Conditional("TraceAsyncResult")]
			void TraceEnter(string info)
			{
			}

			[Conditional("TraceAsyncResult")]
			void TraceLeave(string info)
			{
			}

			[Conditional("TraceAsyncResult")]
			void TraceExecute(string info)
			{
			}

			public AsyncResult(Delegate @delegate, AsyncCallback callback, object state, object[] arguments)
			{
				this.callback = callback;
				this.state = state;

				// Queuing happens inside the constructor, so the work may already be running
				// before BeginInvokeExt returns.
				Invoke(@delegate, arguments);
			}

			public bool IsCompleted
			{
				get
				{
					lock (thisLock)
					{
						return isCompleted;
					}
				}
			}

			public bool CompletedSynchronously => false;

			public WaitHandle AsyncWaitHandle
			{
				get
				{
					lock (thisLock)
					{
						if (asyncWaitHandle == null)
						{
							// The event starts signaled when the worker has already finished, so a
							// handle created late never blocks WaitOne forever.
							asyncWaitHandle = new ManualResetEvent(isCompleted);
						}
						return asyncWaitHandle;
					}
				}
			}

			public object AsyncState => state;

			void Invoke(Delegate workerDelegate, object[] arguments)
			{
				ThreadPool.QueueUserWorkItem(
							 obj =>
							 {
								 try
								 {
									 // DynamicInvoke wraps a thrown exception in
									 // TargetInvocationException, and End rethrows its inner exception.
									 this.result = workerDelegate.DynamicInvoke(arguments);
								 }
								 catch (Exception exception)
								 {
									 lock (thisLock)
									 {
										 // Storing the inner exception lets End rethrow what the
										 // delegate actually threw rather than the reflection
										 // wrapper.
										 this.exception = exception is TargetInvocationException tie && tie.InnerException != null ? tie.InnerException : exception;
									 }
								 }
								 finally
								 {
									 lock (thisLock)
									 {
										 // The flag and the Set share one lock with the getter, so
										 // any handle either gets Set here or is created already
										 // signaled.
										 isCompleted = true;
										 try
										 {
											 if (asyncWaitHandle != null)
											 {
												 asyncWaitHandle.Set();
											 }
										 }
										 catch (ObjectDisposedException)
										 {
											 // A handle that was disposed elsewhere is dropped, so
											 // completion still goes on to the callback.
											 asyncWaitHandle = null;
										 }

										 if (callback != null)
										 {
											 // The callback runs on the pool thread while thisLock
											 // is still held.
											 callback(this);
										 }
									 }
								 }
							 });
			}

			public object End()
			{
				if (IsCompleted == false)
				{
					// Blocks until the worker sets the event; the handle is then closed and
					// cleared so its OS resource is released.
					AsyncWaitHandle.WaitOne();					

					lock (thisLock)
					{
						if (asyncWaitHandle != null)
						{
							asyncWaitHandle.Close();
							asyncWaitHandle = null;
						}
					}
				}

				lock (thisLock)
				{
					if (exception != null)
					{
						// Rethrows with the original stack trace preserved, so the return below is
						// reached only when no exception was stored.
						ExceptionDispatchInfo.Capture(exception).Throw();
					}
					return result;
				}
			}
		}
	}
}
