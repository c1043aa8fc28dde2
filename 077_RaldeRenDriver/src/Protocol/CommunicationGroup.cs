/*
 * Holds the communication elements that are polled at one update rate, and decides from the cycle
 * start time when that rate's period has passed.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace RaldeRen.Driver.Protocol
{
	public class CommunicationGroup : ICommunicationGroup
	{
		private long startTime;

		private List<ICommunicationBlock> comElementList;

		public int UpdateRate { get; private set; }

		public CommunicationGroup(int updateRate)
		{
			UpdateRate = updateRate;
			comElementList = new List<ICommunicationBlock>();
		}

		public int AddCommunicationElement(ICommunicationBlock communicationElement)
		{
			comElementList.Add(communicationElement);
			return comElementList.IndexOf(communicationElement);
		}

		/// <summary>
		/// Due when the time since the last due call exceeds UpdateRate, or when the clock went
		/// backwards. For example, at rate 100 and a last due time of 1000, 1100 is not due but
		/// 1101 is and resets the start.
		/// </summary>
		public bool Time2Read(long currentTime)
		{
			long elapsed = currentTime - startTime;
			if (elapsed > UpdateRate || elapsed < 0)
			{
				startTime = currentTime;
				return true;
			}
			return false;
		}

		public ReadOnlyCollection<ICommunicationBlock> CommunicationElements => comElementList.AsReadOnly();
	}
}
