/*
 * Holds settings for the whole alarm system: logging archives, ring buffer size, system alarm
 * priority, which alarm states are saved, and two timing values. The constructor turns saving on
 * for all five states and sets priority 99 and both timing values to 10. Other values keep their
 * type defaults (false, zero, null), except LoggingArchiveNames, which starts as an empty list.
 */
using System.Collections.Generic;
using RaldeRen.ProjectFileModel.Internals;

namespace RaldeRen.ProjectFileModel
{
	public class AlarmConfig : ConfigurationBase<AlarmSystem>
	{
		public AlarmConfig()
		{
			this.SaveAlarmStateActive = true;
			this.SaveAlarmStateActiveAcknowledged = true;
			this.SaveAlarmStateInactive = true;
			this.SaveAlarmStateInactiveAcknowledged = true;
			this.SaveAlarmStateCleared = true;
			this.SystemAlarmPriority = 99;
			this.SendAlarmChangeDelay = 10;
			this.RefreshGroupStatePause = 10;
		}

		public bool StoreToLogging { get; set; }
		public List<string> LoggingArchiveNames { get; set; } = new List<string>();
		public string HistoricalLoggingArchiveName { get; set; }
		public uint RingBufferEntryCount { get; set; }
		public int SystemAlarmPriority { get; set; }
		public bool SaveAlarmStateActive { get; set; }
		public bool SaveAlarmStateActiveAcknowledged { get; set; }
		public bool SaveAlarmStateInactive { get; set; }
		public bool SaveAlarmStateInactiveAcknowledged { get; set; }
		public bool SaveAlarmStateCleared { get; set; }
		public bool ResetAcknowledgementVariable { get; set; }
		public bool SpecialAlarmStateMode { get; set; }
		public int SendAlarmChangeDelay { get; set; }
		public int RefreshGroupStatePause { get; set; }
	}
}
