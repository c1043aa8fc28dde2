/*
 * Response holding RequestID, a Result string and a ClassNames list that stays null until
 * assigned; the constructor sets Authorized to true.
 */
using System.Collections.Generic;

namespace RaldeRen.WebGateway.Commands.Alarms
{
  internal class RGetAlarmClassNames : IResponseCommand
  {
    public string RequestID { get; set; }

    public string Result { get; set; }

    public bool Authorized { get; set; }
    public List<string> ClassNames { get; set; }

    public RGetAlarmClassNames()
    {
      this.Authorized = true;
    }

  }
}
