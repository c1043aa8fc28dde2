/*
 * Server side of an in-process stream pair. It registers with the shared stream manager when
 * constructed and unregisters when closed, and waiting for a client is handed to that manager
 * through a Begin/End pair.
 */
using System;

namespace RaldeRen.Communication.TransportChannels.Local
{
    internal class LocalServerStream : LocalStream
    {
        #region Constructors

        /// <summary>
        /// The manager knows about the listener as soon as it is constructed, before
        /// BeginWaitForConnection is called.
        /// </summary>
        public LocalServerStream()
        {
            LocalStreamManager.Instance.RegisterServerStream(this);
        }

        #endregion

        #region Overloads of LocalStream

        public override void Close()
        {
            LocalStreamManager.Instance.UnregisterServerStream(this);
            base.Close();
        }

        #endregion

        #region Publics Methods

        public IAsyncResult BeginWaitForConnection(AsyncCallback callback, object state)
        {
            return LocalStreamManager.Instance.BeginWaitForConnection(this, callback, state);
        }

        public void EndWaitForConnection(IAsyncResult ar)
        {
            LocalStreamManager.Instance.EndWaitForConnection(this, ar);
        }

        #endregion

    }
}
