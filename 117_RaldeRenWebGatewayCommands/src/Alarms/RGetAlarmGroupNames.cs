/*
 * Response holding RequestID, a Result string and a GroupNames list that stays null until
 * assigned; the constructor sets Authorized to true.
 */
using System.Collections.Generic;

namespace RaldeRen.WebGateway.Commands.Alarms
{
  internal class RGetAlarmGroupNames : IResponseCommand
  {
    public string RequestID { get; set; }

    public string Result { get; set; }

    public bool Authorized { get; set; }

    public List<string> GroupNames { get; set; }

    public RGetAlarmGroupNames()
    {
      this.Authorized = true;
    }
  }
}
