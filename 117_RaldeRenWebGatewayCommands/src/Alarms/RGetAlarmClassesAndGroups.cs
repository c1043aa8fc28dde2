/*
 * Response with RequestID, Authorized and lists of AlarmClass and AlarmGroup; with no constructor,
 * Authorized starts false and both lists start null.
 */
using System.Collections.Generic;
using RaldeRen.WebGateway.Commands.Subclasses;

namespace RaldeRen.WebGateway.Commands.Alarms
{
  internal class RGetAlarmClassesAndGroups : IResponseCommand
  {
    public string RequestID { get; set; }

    public bool Authorized { get; set; }

    public List<AlarmClass> AlarmClasses { get; set; }

    public List<AlarmGroup> AlarmGroups { get; set; }
  }
}
