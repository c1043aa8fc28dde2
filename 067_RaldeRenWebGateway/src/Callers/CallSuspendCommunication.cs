/*
 * A caller that ignores the message text and returns the handler's SuspendCommunicationAsync task,
 * so the dispatcher awaits the suspension.
 */
using RaldeRen.WebGateway.Handler;

namespace RaldeRen.WebGateway.Callers
{
    class CallSuspendCommunication : CallerBase
    {
        #region construction
        public CallSuspendCommunication(MessageHandler messageHandler)
            : base(messageHandler)
        {
        }
        #endregion

        #region methods

        public override Task ProcessAsync(string msg)
        {
            return messageHandler.SuspendCommunicationAsync();
        }
        #endregion
    }
}
