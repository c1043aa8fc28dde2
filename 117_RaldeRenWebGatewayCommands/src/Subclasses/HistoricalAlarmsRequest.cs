/*
 * Declares no members, so an instance carries no data.
 */
namespace RaldeRen.WebGateway.Commands.Subclasses
{
    public class HistoricalAlarmsRequest
    {

    }
}
