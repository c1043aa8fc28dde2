/*
 * Turns a header and its payload bytes into a concrete command object for the command type TCmd.
 * CreateCommand checks its arguments and that the header is a NetCommandHeader<TCmd>, then hands
 * off to OnCreateCommand. That method picks the command class from the header fields.
 * CreateCommandHeader gives readers an empty header of the matching type to deserialize into, so
 * headers it creates always pass the type check.
 */
using System;
using System.Collections.Concurrent;

namespace RaldeRen.Communication.NetCommand.Commands
{
    public class NetCommandFactory<TCmd> : INetCommandFactory
    {
        public NetCommandSerializer NetCommandSerializer { get; private set; }

        public NetCommandFactory(NetCommandSerializer serializer)
        {
            NetCommandSerializer = serializer;
        }

        public INetCommand CreateCommand(INetCommandHeader header, byte[] dataField)
        {
            if (header == null)
            {
                throw new ArgumentNullException(nameof(header));
            }

            if (dataField == null)
            {
                throw new ArgumentNullException(nameof(dataField));
            }

            // A header of another command type fails this cast and is rejected with
            // ArgumentException instead of being built with the wrong TCmd.
            var typedHeader = header as NetCommandHeader<TCmd>;

            if (typedHeader == null)
            {
                throw new ArgumentException("Invalid Header");
            }

            return OnCreateCommand(typedHeader, dataField);
        }

        /// <summary>
        /// Virtual so derived factories can handle more headers. The order of checks matters: an
        /// Error data format wins even on a generic header. Next comes Generic. A non-generic
        /// header only yields a command when its value is a CommandBase member equal to Error.
        /// Anything else throws.
        /// </summary>
        protected virtual INetCommand OnCreateCommand(NetCommandHeader<TCmd> header, byte[] dataField)
        {
            if (header.DataFormat == CommandDataFormat.Error)
            {
                return new ErrorResponseCommand<TCmd>(header, dataField, this.NetCommandSerializer);
            }

            if (header.CommandType == CommandType.Generic)
            {
                return new NetCommandGeneric<TCmd>(header, dataField, this.NetCommandSerializer);
            }

            if (header.Command.GetType().IsEnum)
            {
                bool isCommandBase = Enum.IsDefined(typeof(CommandBase), header.Command);
                if (isCommandBase)
                {
                    //in the moment, only error commands are sent as typesave net commands
                    if ((CommandBase)(object)header.Command == CommandBase.Error)
                    {
                        return new ErrorResponseCommand<TCmd>(header, dataField, this.NetCommandSerializer);
                    }
                }
            }

            throw new InvalidOperationException("Unknown Command. Header=" + header);
        }

        public INetCommandHeader CreateCommandHeader()
        {
            return new NetCommandHeader<TCmd>();
        }
    }
}
