/*
 * Client side of an in-process stream pair, connected through the shared stream manager.
 */
namespace RaldeRen.Communication.TransportChannels.Local
{
    internal class LocalClientStream : LocalStream
    {
        #region Publics Methods

        public void Connect(int timeout)
        {
            LocalStreamManager.Instance.Connect(this, timeout);
        }

        #endregion

    }
}
