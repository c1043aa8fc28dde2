namespace RaldeRen.WebGateway.Services
{
    /// <summary>
    /// Inherits IWebGatewayControl, the interface the hosted service exposes on the channel client
    /// as a command stub.
    /// </summary>
    public interface IWebGatewayService : IWebGatewayControl
    {
        /// <summary>
        /// Returns the websocket endpoint under which the WebGatewayService can be reached.
        /// </summary>
        /// <returns>Websocket endpoint</returns>
        string GetEndpoint();

        #region events

        event EventHandler<HandleMessageEventArgs>? MessageUnhandled;
        event EventHandler<HandleMessageEventArgs>? MessageHandled;

        #endregion
    }
}
