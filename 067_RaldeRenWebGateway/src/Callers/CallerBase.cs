/*
 * The base for message callers: each subclass receives the shared MessageHandler at construction
 * and implements ProcessAsync to act on one raw message string.
 */
using RaldeRen.WebGateway.Handler;

namespace RaldeRen.WebGateway.Callers
{
    abstract class CallerBase
    {
        #region fields
        readonly protected MessageHandler messageHandler;
        #endregion

        #region construction
        protected CallerBase(MessageHandler messageHandler)
        {
            this.messageHandler = messageHandler;
        }
        #endregion

        #region methods

        public abstract Task ProcessAsync(string msg);

        #endregion
    }
}
