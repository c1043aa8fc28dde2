/*
 * Hands out request ids 1, 2, 3 and so on, one per call, under a lock so that concurrent callers
 * get distinct values.
 */
namespace RaldeRen.Communication
{
	public static class RequestIdGenerator
	{
		#region fields

		private static volatile uint currentRequestId = 1;

		private static readonly object sync = new();

		#endregion

		#region public methods

		public static uint CreateId()
		{
			lock (sync)
			{
				return currentRequestId++;
			}
		}

		#endregion
	}
}
