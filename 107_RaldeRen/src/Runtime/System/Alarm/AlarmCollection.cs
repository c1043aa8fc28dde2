/*
 * Keeps the current alarms in order, with the most recently added first, and indexes them by alarm
 * ID for direct node lookup. The linked list and the dictionary always change together under one
 * lock, so each ID maps to exactly one node in the list.
 */
using System.Collections;
using System.Collections.Generic;

namespace RaldeRen.Runtime.System.Alarm
{
	public class AlarmCollection : IEnumerable<AlarmItem>
	{
		private readonly LinkedList<AlarmItem> orderedAlarmItems = new LinkedList<AlarmItem>();
		/// <summary>
		/// Lets Remove and the indexer find a node without walking the list.
		/// </summary>
		private readonly Dictionary<uint, LinkedListNode<AlarmItem>> alarmIdToListNode = new Dictionary<uint, LinkedListNode<AlarmItem>>();

		private readonly object lockObj = new object();

		public IEnumerator<AlarmItem> GetEnumerator()
		{
			lock (lockObj)
			{
				// Enumerates a copy taken under the lock, so other threads may change the list
				// meanwhile.
				return new List<AlarmItem>(orderedAlarmItems).GetEnumerator();
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		public int Count
		{
			get
			{
				lock (lockObj)
				{
					return orderedAlarmItems.Count;
				}
			}
		}

		internal LinkedListNode<AlarmItem> First
		{
			get
			{
				lock (lockObj)
				{
					return orderedAlarmItems.First;
				}
			}
		}

		/// <summary>
		/// Throws KeyNotFoundException for an ID that is not present.
		/// </summary>
		internal LinkedListNode<AlarmItem> this[uint alarmId]
		{
			get
			{
				lock (lockObj)
				{
					return alarmIdToListNode[alarmId];
				}
			}
		}

		/// <summary>
		/// Re-adding an existing ID drops its old node first, so the alarm moves to the front
		/// instead of appearing twice, and Dictionary.Add cannot throw on a duplicate key.
		/// </summary>
		internal void AddFirst(AlarmItem alarmItem)
		{
			lock (lockObj)
			{
				if (alarmIdToListNode.ContainsKey(alarmItem.ID))
				{
					Remove(alarmItem.ID);
				}
				var newNode = new LinkedListNode<AlarmItem>(alarmItem);
				orderedAlarmItems.AddFirst(newNode);
				alarmIdToListNode.Add(alarmItem.ID, newNode);
			}
		}

		/// <summary>
		/// Unknown IDs are ignored.
		/// </summary>
		internal void Remove(uint alarmId)
		{
			lock (lockObj)
			{
				if (alarmIdToListNode.ContainsKey(alarmId))
				{
					var node = alarmIdToListNode[alarmId];
					orderedAlarmItems.Remove(node);
					alarmIdToListNode.Remove(alarmId);
				}
			}
		}

		internal void Clear()
		{
			lock (lockObj)
			{
				orderedAlarmItems.Clear();
				alarmIdToListNode.Clear();
			}
		}
	}
}
