/*
 * Matches an activated alarm against compiled filter clauses, and drains a concurrent queue into
 * an array.
 */
using RaldeRen.Runtime.AlarmServer.Internals;
using RaldeRen.Runtime.Filter;
using RaldeRen.Runtime.SqlFileStorage;
using System;
using System.Collections.Concurrent;

namespace RaldeRen.Runtime.AlarmServer
{
	public static class ConcurrentQueueExtensions
	{
		internal static bool Matches(this ExeClause<HistoricalAlarmColumns>[] executableClauses, ActivatedAlarm activatedAlarm)
		{
			// No clauses means no filter, so every alarm matches; otherwise each clause reads its
			// column value from the alarm.
			if (executableClauses.IsNullOrEmpty()) return true;
			else return executableClauses.ExecuteClauses(whereClause => activatedAlarm.GetColumnValue(whereClause.Field));
		}

		public static T[] FlushToArray<T>(this ConcurrentQueue<T> concurrentQueue)
		{
			// Count is read once, so items enqueued during the loop stay in the queue; if another
			// consumer dequeues first, the array shrinks to the items actually taken.
			var array = new T[concurrentQueue.Count];
			for (int i = 0; i < array.Length; i++)
			{
				T item;
				if (concurrentQueue.TryDequeue(out item)) array[i] = item;
				else // this can happen, if two threads run concurrently
				{
					Array.Resize(ref array, i);
					break;
				}
			}

			return array;
		}
	}
}
