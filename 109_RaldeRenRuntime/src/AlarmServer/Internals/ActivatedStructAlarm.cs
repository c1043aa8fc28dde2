/*
 * Defines activated alarms built from struct-based alarm types, never bit alarms, with a name.
 */
using RaldeRen.ProjectFileModel;

namespace RaldeRen.Runtime.AlarmServer.Internals
{
	internal class ActivatedStructAlarm : ActivatedAlarm
	{
		internal string AlarmName { get; set; }
		protected override bool IsBitAlarm => false;
	}
}
