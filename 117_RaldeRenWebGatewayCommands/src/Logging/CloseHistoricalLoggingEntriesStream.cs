/*
 * Defines a request command holding just a RequestID, with no further payload.
 */
namespace RaldeRen.WebGateway.Commands.Logging
{
    internal class CloseHistoricalLoggingEntriesStream: IRequestCommand
    {
         
        public string RequestID { get; set; }
    }
}
