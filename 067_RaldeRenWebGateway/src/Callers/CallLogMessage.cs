/*
 * A caller that deserializes an incoming message as a LogMessage and writes its text to the debug
 * trace under the web page group, returning an already completed task.
 */
using RaldeRen.Diagnostics;
using RaldeRen.WebGateway.Commands;
using RaldeRen.WebGateway.Diagnostics;
using RaldeRen.WebGateway.Handler;


namespace RaldeRen.WebGateway.Callers
{
    class CallLogMessage : CallerBase
    {
        #region construction
        public CallLogMessage(MessageHandler messageHandler)
            : base(messageHandler)
        {
        }
        #endregion

        #region methods

        public override Task ProcessAsync(string msg)
        {
            LogMessage lm = messageHandler.Serializer.Deserialize<LogMessage>(msg);
            DebugTrace.WriteLine(DebugTraceLevel.Info, "WebGateway", WebGatewayTraceGroups.WebPage, "LogMessage: {0}", lm.Message);
            return Task.CompletedTask; 
        }

        #endregion
    }
}
