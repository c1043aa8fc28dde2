/*
 * Response with RequestID, Authorized and AlarmClass list; with no constructor, Authorized starts
 * false and the list null.
 */
using System.Collections.Generic;
using RaldeRen.WebGateway.Commands.Subclasses;

namespace RaldeRen.WebGateway.Commands.Alarms
{
  internal class RGetAlarmClasses : IResponseCommand
  {
    public string RequestID { get; set; }

    public bool Authorized { get; set; }

    public List<AlarmClass> AlarmClasses { get; set; }
  }
}
