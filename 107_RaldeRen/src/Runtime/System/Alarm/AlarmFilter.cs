/*
 * Holds alarm filter criteria: a priority range, server, class and group selections, wanted
 * states, a reactivated flag and a time window. Each setter acts only when the value really
 * changes. It then raises FilterChangeChain with PreChange while the old value is still in place,
 * assigns the new value, and raises it again with PostChange. Listeners therefore always see the
 * pair in that order around one field change. Exceptions thrown by listeners are swallowed, so a
 * failing handler never stops the assignment.
 */
using System;
using System.ComponentModel;

namespace RaldeRen.Runtime.System.Alarm
{
	public class AlarmFilter
	{
		/// <summary>
		/// Defaults match the DefaultValue attributes: None for the states, -1 for both priorities
		/// and empty strings for the selections; the time window spans the full DateTime range.
		/// </summary>
		private AlarmState m_DesiredStates = AlarmState.None;
		private bool m_reactivated;

		private int m_nMinPriority = -1;
		private int m_nMaxPriority = -1;

		private string m_strDesiredServers = string.Empty;
		private string m_strDesiredClasses = string.Empty;
		private string m_strDesiredGroups = string.Empty;

		private DateTime m_dateTimeMax = DateTime.MaxValue;
		private DateTime m_dateTimeMin = DateTime.MinValue;

		public AlarmFilter()
		{
		}

		/// <summary>
		/// Copies only the priorities, the server, group and class selections and the states.
		/// Reactivated, MinTime and MaxTime keep their defaults. A null argument gives an
		/// all-default filter. The fields are assigned directly, so no change events fire.
		/// </summary>
		public AlarmFilter(AlarmFilter filter)
		{
			if (filter == null)
				return;

			m_nMinPriority = filter.MinPriority;
			m_nMaxPriority = filter.MaxPriority;

			m_strDesiredServers = filter.DesiredServers;
			m_strDesiredGroups = filter.DesiredGroups;
			m_strDesiredClasses = filter.DesiredClasses;

			m_DesiredStates = filter.DesiredStates;
		}

		/// <summary>
		/// Lists the classes, groups, priorities and states only, for example "Classes: ; Groups: ;
		/// MinPriority: -1; MaxPriority: -1; States: None".
		/// </summary>
		public override string ToString()
		{
			var strBack = "Classes: " + this.DesiredClasses + "; Groups: " + this.DesiredGroups
				+ "; MinPriority: " + this.MinPriority.ToString() + "; MaxPriority: "
				+ this.MaxPriority.ToString() + "; States: " + this.DesiredStates.ToString();
			return strBack;
		}

		[DefaultValue(-1)]
		public int MinPriority
		{
			get
			{
				return m_nMinPriority;
			}
			set
			{
				if (m_nMinPriority != value)
				{
					FirePreChanges();
					m_nMinPriority = value;
					FireChanges();
				}
			}
		}

		[DefaultValue(-1)]
		public int MaxPriority
		{
			get
			{
				return m_nMaxPriority;
			}
			set
			{
				if (m_nMaxPriority != value)
				{
					FirePreChanges();
					m_nMaxPriority = value;
					FireChanges();
				}
			}
		}

		[DefaultValue("")]
		public string DesiredServers
		{
			get
			{
				return m_strDesiredServers;
			}
			set
			{
				// The comparison is by string value, so assigning an equal string raises no
				// events.
				if (m_strDesiredServers != value)
				{
					FirePreChanges();
					m_strDesiredServers = value;
					FireChanges();
				}
			}
		}

		[DefaultValue("")]
		public string DesiredClasses
		{
			get
			{
				return m_strDesiredClasses;
			}
			set
			{
				if (m_strDesiredClasses != value)
				{
					FirePreChanges();
					m_strDesiredClasses = value;
					FireChanges();
				}
			}
		}

		[DefaultValue("")]
		public string DesiredGroups
		{
			get
			{
				return m_strDesiredGroups;
			}
			set
			{
				if (m_strDesiredGroups != value)
				{
					FirePreChanges();
					m_strDesiredGroups = value;
					FireChanges();
				}
			}
		}

		[DefaultValue(AlarmState.None)]
		public AlarmState DesiredStates
		{
			get
			{
				return m_DesiredStates;
			}
			set
			{
				if (m_DesiredStates != value)
				{
					FirePreChanges();
					m_DesiredStates = value;
					FireChanges();
				}
			}
		}

		public bool Reactivated
		{
			get
			{
				return m_reactivated;
			}
			set
			{
				if (m_reactivated != value)
				{
					FirePreChanges();
					m_reactivated = value;
					FireChanges();
				}
			}
		}

		public DateTime MaxTime
		{
			get
			{
				return m_dateTimeMax;
			}
			set
			{
				if (m_dateTimeMax != value)
				{
					FirePreChanges();
					m_dateTimeMax = value;
					FireChanges();
				}
			}
		}

		public DateTime MinTime
		{
			get
			{
				return m_dateTimeMin;
			}
			set
			{
				if (m_dateTimeMin != value)
				{
					FirePreChanges();
					m_dateTimeMin = value;
					FireChanges();
				}
			}
		}

		/// <summary>
		/// Both Fire methods invoke the handler only when one is subscribed, and catch every
		/// exception it raises.
		/// </summary>
		private void FirePreChanges()
		{
			try
			{
				if (FilterChangeChain != null)
					FilterChangeChain(this, new InternalAlarmFilterChangeEventArgs { FilterChangeMode = FilterChangeMode.PreChange });
			}
			catch (Exception) { }
		}

		private void FireChanges()
		{
			try
			{
				if (FilterChangeChain != null)
					FilterChangeChain(this, new InternalAlarmFilterChangeEventArgs { FilterChangeMode = FilterChangeMode.PostChange });
			}
			catch (Exception) { }
		}
		/// <summary>
		/// Internal, so only code inside this assembly can observe filter edits.
		/// </summary>
		internal event EventHandler<InternalAlarmFilterChangeEventArgs> FilterChangeChain;
	}
}
