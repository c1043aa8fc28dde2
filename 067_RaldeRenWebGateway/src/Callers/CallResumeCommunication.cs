/*
 * A caller that ignores the message text and forwards to the handler's ResumeCommunicationAsync,
 * returning that task so the dispatcher awaits completion.
 */
using RaldeRen.WebGateway.Handler;

namespace RaldeRen.WebGateway.Callers
{
    class CallResumeCommunication : CallerBase
    {
        #region construction
        public CallResumeCommunication(MessageHandler messageHandler)
            : base(messageHandler)
        {
        }
        #endregion

        #region methods

        public override Task ProcessAsync(string msg)
        {
            return messageHandler.ResumeCommunicationAsync();
        }

        #endregion
    }
}
