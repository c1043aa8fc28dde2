using System;
using System.IO;
using System.IO.Pipes;

using RaldeRen.Communication.NetCommand;
using RaldeRen.Communication.NetCommand.Commands;
using RaldeRen.RuntimeManagement;

// Description: Encapsulates the LocalClientStream type used in RaldeRen 7.2.
// This work around is necessary because ITransportClientStream does not know the LocalClientStream.
namespace RaldeRen.Communication.TransportChannels.Local
{
    /// <summary>
    /// Data Transport Channel of ChannelManager to Global Var Server
    /// </summary>
    class ChannelManagerStreamLocal : ITransportClientStream
    {       
        private LocalClientStream clientStream;

        #region ChannelManagerStream
        /// <summary>
        /// True whenever a stream is held, even if the peer has gone away; only Close resets it.
        /// </summary>
        public Boolean IsConnected
        {
            get
            {
                return clientStream != null;
            }
        }

        /// <summary>
        /// The field is set only after Connect returns, so a failed or timed-out connect leaves
        /// IsConnected false.
        /// </summary>
        public void Connect(Int32 millisecondsTimeout)
        {            
            LocalClientStream stream = new LocalClientStream();
            stream.Connect(millisecondsTimeout);
            clientStream = stream;
        }

        /// <summary>
        /// Clearing the field makes repeated Close calls no-ops.
        /// </summary>
        public void Close()
        {
            if (clientStream != null)
            {
                clientStream.Close();
                clientStream = null;
            }
        }       

        public Stream UnderlyingStream
        {
            get
            {
                return clientStream;
            }
        }
        #endregion // ChannelManagerStream
    }
}
