using RaldeRen.Communication;

namespace RaldeRen.ServerManagerUI.Core
{
    /// <summary>
    /// Interface between Team Development and Server Manager.
    /// This interface is internal and should be used for Ralderen internally only.
    /// </summary>
    public interface IAdvancedViewExtension2 : IAdvancedViewExtension
    {
        /// <summary>
        /// Receives the Server Manager channel client, which the extension uses to talk to the
        /// server.
        /// </summary>
        void Initialize(AsyncChannelClient serverManagerClient);
    }
}
