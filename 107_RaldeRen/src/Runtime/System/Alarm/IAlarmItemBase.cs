/*
 * Read-only contract for one alarm item: timestamps, activation count, group, class, texts,
 * parameters, priority, and a flag-valued AlarmState plus StateInfo.
 */
using System;

namespace RaldeRen.Runtime.System.Alarm
{
  public interface IAlarmItemBase
  {
    DateTime AcknowledgeTime { get; }
    int ActivationCounter { get; }
    DateTime ActivationTime { get; }
    DateTime DeactivationTime { get; }
    AlarmGroup Group { get; }
    AlarmClass Class { get; }
    string LocalizableParam1 { get; }
    string LocalizableText { get; }
    string Machine { get; }
    string Name { get; }
    string Param1 { get; }
    int Param2 { get; }
    int Priority { get; }
    AlarmState AlarmState { get; }
    string Text { get; }
    string User { get; }
    AlarmStateInfo StateInfo { get; }
    /// <summary>
    /// Tag is the only settable member, so callers can attach their own object to an alarm item.
    /// </summary>
    object Tag { get; set; }
  }
}
