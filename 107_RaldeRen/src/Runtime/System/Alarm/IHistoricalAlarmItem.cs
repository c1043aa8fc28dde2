/*
 * Extra members of an alarm item read from history: file name, notes flag and historical id.
 */
using RaldeRen.RemoteService;
using static RaldeRen.Runtime.System.Alarm.Contract;

namespace RaldeRen.Runtime.System.Alarm
{

  public interface IHistoricalAlarmItem
  {
    string FileName { get; }
    bool HasNotes { get; }
    int HistoricalID { get; }
  }
}
