/*
 * Request command carrying only a RequestID, with no filter fields.
 */
namespace RaldeRen.WebGateway.Commands.Alarms
{
  internal class QGetAlarmClassesAndGroups : IRequestCommand
  {
    public string RequestID { get; set; }
  }
}
