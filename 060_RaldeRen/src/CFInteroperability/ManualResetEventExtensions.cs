/*
 * Provides an obsolete WaitAll extension that copies the handles into an array and passes them on
 * to WaitHandle.WaitAll.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace RaldeRen.CFInteroperability
{
	public static class ManualResetEventExtensions
	{
		[Obsolete("Use ManualResetEvent.WaitAll!", true)]
		public static bool WaitAll(this IEnumerable<WaitHandle> waitHandles, int millisecondTimeout)
		{
			return WaitHandle.WaitAll(waitHandles.ToArray(), millisecondTimeout);
		}
	}
}
