/*
 * Provides a base for commands framed as a fixed-size header followed by a payload, plus
 * serializer extension methods that build async completion responses. Serialize leaves room for
 * the header, lets the derived class write its payload, and then writes the header in front of it
 * with the measured payload length. The extension methods build generic AsyncCommandBase responses
 * tagged with the request id, converting exceptions to XML first.
 */
using System;
using System.IO;
using RaldeRen.Communication.NetCommand.Commands;

namespace RaldeRen.Communication.NetCommand
{
    /// <summary>
    /// T is the command enum type carried in the header.
    /// </summary>
    public abstract class NetCommandBase<T> : INetCommand
    {
        #region Properties

        public NetCommandSerializer Serializer { get; protected set; }

        public NetCommandHeader<T> Header { get; protected set; }

        public byte[] DataBytes { get; protected set; }

        #endregion Properties

        #region Construct and Open

        /// <summary>
        /// Used for outgoing commands. Header and DataBytes stay unset here, and Serialize reads
        /// Header, so a derived class has to assign it first.
        /// </summary>
        public NetCommandBase(NetCommandSerializer netCommandSerializer)
        {
            if (netCommandSerializer == null)
            {
                throw new ArgumentNullException(nameof(netCommandSerializer));
            }

            this.Serializer = netCommandSerializer;
        }

        /// <summary>
        /// Used when a command is rebuilt from an already decoded header and raw payload; all three
        /// arguments are required.
        /// </summary>
        protected NetCommandBase(NetCommandHeader<T> header, byte[] dataBytes, NetCommandSerializer netCommandSerializer)
        {
            if (netCommandSerializer is null)
            {
                throw new ArgumentNullException(nameof(netCommandSerializer));
            }

            if (header is null)
            {
                throw new ArgumentNullException(nameof(header));
            }

            if (dataBytes is null)
            {
                throw new ArgumentNullException(nameof(dataBytes));
            }

            this.Serializer = netCommandSerializer;
            this.Header = header;
            this.DataBytes = dataBytes;
        }

        #endregion Construct and Open

        #region Implementation of INetCommand

        public byte[] Serialize()
        {
            // The capacity is only an initial size; the stream grows as the payload is written.
            using (var stream = new MemoryStream((int)NetCommandHeader.HeaderSize))
            {
                // Seeking past the end of a MemoryStream and then writing extends it, leaving the
                // header region zero-filled until the header is written there.
                stream.Seek(NetCommandHeader.HeaderSize, SeekOrigin.Begin);

                // Populate data
                OnSerialize(stream);

                // Make sure that header contains correct data length
                Header.DataLength = (uint)(stream.Position - NetCommandHeader.HeaderSize);

                // Populate the header starting at stream position 0
                stream.Seek(0, SeekOrigin.Begin);
                Header.Serialize(stream);

                // ToArray returns the whole stream, header first, regardless of the current
                // position.
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Exposes the typed header through the untyped interface.
        /// </summary>
        INetCommandHeader INetCommand.Header
        {
            get { return Header; }
        }

        #endregion Implementation of INetCommand

        public override string ToString()
        {
            // Tolerates unset DataBytes by reporting a length of 0.
            return $"{GetType().Name}:{Header.CommandName}/{Header.CommandDirection}(DataBytes:{(DataBytes != null ? DataBytes.Length : 0)})";
        }

        /// <summary>
        /// Writes the payload at the current position, just past the header; everything written
        /// counts toward DataLength.
        /// </summary>
        protected abstract void OnSerialize(MemoryStream stream);

        public INetCommand CreateErrorResponse(uint version, uint errorCode, string errorMessage)
        {
            return new ErrorResponseCommand<T>(this, version, errorCode, errorMessage, this.Serializer);
        }
    }

    public static class NetCommandSerializerExtensions
    {
        /// <summary>
        /// Creates the completion response for an async action
        /// </summary>
        public static INetCommand CreateAsyncActionCompletedResponse(this NetCommandSerializer serializer, uint requestId, AsyncStatus status, Exception? ex, CommandFrameVersion commandFrameVersion, CommandVersion commandVersion)
        {
            // Parameter order is status, then exception XML or null; receivers read these
            // positions.
            return new NetCommandGeneric<AsyncCommandBase>(AsyncCommandBase.AsyncOperationCompleted, CommandDirection.Response,
                new object[] { status, ex == null ? null : ex.ExceptionToXml() }, serializer, commandFrameVersion, commandVersion)
            {
                Header = { RequestId = requestId }
            };
        }

        /// <summary>
        /// Creates the completion response for an async operation with result
        /// </summary>
        public static INetCommand CreateAsyncOperationCompletedResponse(this NetCommandSerializer serializer, uint requestId, object? result, AsyncStatus status, Exception? ex, CommandFrameVersion commandFrameVersion, CommandVersion commandVersion)
        {
            // Same as the action response but with the result in front: result, status, exception
            // XML.
            return new NetCommandGeneric<AsyncCommandBase>(AsyncCommandBase.AsyncOperationCompleted, CommandDirection.Response,
                new object?[] { result, status, ex == null ? null : ex.ExceptionToXml() }, serializer, commandFrameVersion, commandVersion)
            {
                Header = { RequestId = requestId }
            };
        }
    }
}
