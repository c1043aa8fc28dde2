using System;
using System.IO;
using System.Text;

namespace RaldeRen.Communication.NetCommand.Commands
{
    /// <summary>
    /// Provides a class that describes a response command, containing an error message.
    /// </summary>
    /// <typeparam name="T">The type of the enumeration command.</typeparam>
    public class ErrorResponseCommand<T> : NetCommandBase<T>, IErrorResponseCommand
    {
        /// <summary>
        /// Gets the corresponding microsoft error code for Security Errors.
        /// </summary>
        public static uint CORE_E_SECURITY = 0x8013150AU;

        public uint Version { get; internal set; }

        public uint ErrorCode { get; internal set; }

        public string ErrorMessage { get; internal set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ErrorResponseCommand{T}"/> class.
        /// </summary>
        /// <param name="requestCommand">The request command.</param>
        /// <param name="serializer">com serializer</param>
        public ErrorResponseCommand(NetCommandBase<T> requestCommand, NetCommandSerializer serializer)
            : base(serializer)
        {
            // Defaults when no error details are given: version 1, error code 1 and an empty
            // message.
            Version = 1;
            ErrorCode = 1;
            ErrorMessage = string.Empty;

            // Command and both versions are copied from the request so the reply carries the same
            // command identity. DataFormat Error is what NetCommandFactory checks to rebuild this
            // type on receipt.
            Header = new NetCommandHeader<T>
            {
                Command = requestCommand.Header.Command,
                CommandDirection = CommandDirection.Response,
                CommandVersion = requestCommand.Header.CommandVersion,
                DataFormat = CommandDataFormat.Error,
                FrameVersion = requestCommand.Header.FrameVersion
            };
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ErrorResponseCommand{T}"/> class.
        /// </summary>
        /// <param name="requestCommand">The request command.</param>
        /// <param name="version">The version.</param>
        /// <param name="errorCode">The error code.</param>
        /// <param name="errorMessage">The error message.</param>
        public ErrorResponseCommand(NetCommandBase<T> requestCommand, uint version, uint errorCode, string errorMessage, NetCommandSerializer serializer)
            : base(serializer)
        {
            Version = version;
            ErrorCode = errorCode;
            ErrorMessage = errorMessage;

            Header = new NetCommandHeader<T>
            {
                Command = requestCommand.Header.Command,
                CommandDirection = CommandDirection.Response,
                CommandVersion = requestCommand.Header.CommandVersion,
                DataFormat = CommandDataFormat.Error,
                FrameVersion = requestCommand.Header.FrameVersion
            };
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ErrorResponseCommand{T}"/> class.
        /// </summary>
        /// <param name="header">The header.</param>
        /// <param name="dataBytes">The data bytes.</param>
        internal ErrorResponseCommand(NetCommandHeader<T> header, byte[] dataBytes, NetCommandSerializer serializer)
            : base(serializer)
        {
            // The header is taken as received. Only the data field is parsed here.
            Header = header;

            using (var stream = new MemoryStream(dataBytes))
            {
                using (var sr = new BinaryReader(stream))
                {
                    // Read order (Version, ErrorCode, ErrorMessage) and the false flag must match
                    // OnSerialize exactly, or every field after the first mismatch is misread.
                    Version = serializer.Deserialize<uint>(sr, false);
                    ErrorCode = serializer.Deserialize<uint>(sr, false);
                    ErrorMessage = serializer.Deserialize<string>(sr, false);
                }
            }
        }

        /// <summary>
        /// Executes serializing of concrete commands, which must be overriden in derived classes.
        /// </summary>
        /// <param name="commandStream">The command stream.</param>
        protected override void OnSerialize(MemoryStream commandStream)
        {
            // leaveOpen is true so disposing the writer does not close the caller's command
            // stream.
            using (var ms = new BinaryWriter(commandStream, Encoding.UTF8, true))
            {
                Serializer.Serialize(ms, Version, false);
                Serializer.Serialize(ms, ErrorCode, false);
                Serializer.Serialize(ms, ErrorMessage, false);
            }
        }

        public override string ToString()
        {
            return $"{GetType().Name}:{Header.CommandName}/{Header.CommandDirection} Message({ErrorCode}):{ErrorMessage}";
        }

        /// <summary>
        /// Only CORE_E_SECURITY maps to a SecurityException. Every other code, including the
        /// default 1, becomes a SendCommandResponseException that keeps the code.
        /// </summary>
        public Exception ToException()
        {
            if (ErrorCode == CORE_E_SECURITY)
            {
                return new System.Security.SecurityException(ErrorMessage);
            }

            return new SendCommandResponseException(ErrorMessage, ErrorCode);
        }
    }
}
