/*
 * Carries a command as a header plus an ordered array of untyped parameters. The serializer writes
 * and reads these parameters one after another. The public constructors build a fresh
 * Generic/Binary header whose GenericParameterCount matches the array. The internal constructor
 * rebuilds Parameters from received bytes by reading exactly that many values. OnSerialize writes
 * them back in the same order, and both sides pass the serializer a flag that is true only for
 * CommandVersion.V2. CreateResponse and CreateVoidResponse build the reply under the same command
 * and copy the request's RequestId onto it so the sender can pair the two.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace RaldeRen.Communication.NetCommand.Commands
{
    /// <summary>
    /// Class for transmitting a command, containing all necessary information in form of the parameters.
    /// </summary>
    public class NetCommandGeneric<TCmd> : NetCommandBase<TCmd>, INetCommandGeneric
    {
        /// <summary>
        /// Position in this array is the wire order. The count is also recorded in the header, so
        /// the two must stay in step.
        /// </summary>
        public object[] Parameters { get; private set; }
        public uint RequestId => Header.RequestId;

        /// <summary>
        /// An index past the end yields null instead of throwing, so callers cannot tell a missing
        /// parameter from a null one.
        /// </summary>
        public object GetParameter(int index)
        {
            if (Parameters != null && Parameters.Length > index)
            {
                return Parameters[index];
            }

            return null;
        }

        /// <summary>
        /// Returns default(T) both when the index is out of range and when the stored value is not
        /// a T. For example, a boxed int read as long gives 0, because `is` does not convert.
        /// </summary>
        public T GetTypedParameter<T>(int parameterIndex)
        {
            if (Parameters != null && Parameters.Length > parameterIndex)
            {
                object value = Parameters[parameterIndex];

                if (value is T)
                {
                    return (T)value;
                }
            }

            return default(T);
        }

        /// <summary>
        /// Null parameters are reported as typeof(object), because a null value carries no runtime
        /// type.
        /// </summary>
        public Type[] ParameterTypes
        {
            get
            {
                if (Parameters == null || Parameters.Length == 0)
                {
                    return Type.EmptyTypes;
                }

                return Parameters.Select(item => item?.GetType() ?? typeof(object)).ToArray();
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NetCommandGeneric{TCmd}"/> class.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        /// <param name="serializer">The serializer.</param>
        /// <exception cref="System.ArgumentNullException">parameters</exception>
        public NetCommandGeneric(object[] parameters, NetCommandSerializer serializer)
            : base(serializer)
        {
            // Every other constructor chains through here, so Parameters is never null afterwards.
            if (parameters == null)
            {
                throw new ArgumentNullException(nameof(parameters));
            }

            Parameters = parameters;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NetCommandGeneric{TCmd}"/> class.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="commandDirection">The command direction.</param>
        /// <param name="parameters">The parameters.</param>
        /// <exception cref="System.ArgumentNullException">parameters</exception>
        public NetCommandGeneric(TCmd command, CommandDirection commandDirection, object[] parameters, NetCommandSerializer serializer)
            : this(command, commandDirection, parameters, serializer, CommandFrameVersion.Version1, CommandVersion.V1)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NetCommandGeneric{TCmd}"/> class.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="commandDirection">The command direction.</param>
        /// <param name="parameters">The parameters.</param>
        /// <exception cref="System.ArgumentNullException">parameters</exception>
        public NetCommandGeneric(TCmd command, CommandDirection commandDirection, object[] parameters, NetCommandSerializer serializer, CommandFrameVersion frameVersion, CommandVersion commandVersion)
            : this(parameters, serializer)
        {
            // A new header gets its own RequestId from its constructor. GenericParameterCount is
            // stored in one header byte.
            Header = new NetCommandHeader<TCmd>
            {
                Command = command,
                CommandType = CommandType.Generic,
                GenericParameterCount = (byte)Parameters.Length,
                CommandDirection = commandDirection,
                DataFormat = CommandDataFormat.Binary,
                CommandVersion = commandVersion,
                FrameVersion = frameVersion
            };
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NetCommandGeneric{TCmd}"/> class.
        /// </summary>
        /// <param name="commandToClone">The command to clone.</param>
        /// <param name="parameters">The parameters.</param>
        public NetCommandGeneric(NetCommandBase<TCmd> commandToClone, object[] parameters)
            : this (parameters, commandToClone.Serializer)
        {
            // Copies every header field from the source command, including RequestId, but sets
            // CommandType to Generic and recounts the parameters from the new array.
            Header = new NetCommandHeader<TCmd>
            {
                Command = commandToClone.Header.Command,
                CommandType = CommandType.Generic,
                GenericParameterCount = (byte)(Parameters?.Length ?? 0),
                CommandDirection = commandToClone.Header.CommandDirection,
                DataFormat = commandToClone.Header.DataFormat,
                CommandVersion = commandToClone.Header.CommandVersion,
                FrameVersion = commandToClone.Header.FrameVersion,
                RequestId = commandToClone.Header.RequestId
            };
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NetCommandGeneric{TCmd}"/> class.
        /// </summary>
        /// <param name="header">The header.</param>
        /// <param name="dataBytes">The data bytes.</param>
        internal NetCommandGeneric(NetCommandHeader<TCmd> header, byte[] dataBytes, NetCommandSerializer serializer)
            : base(header, dataBytes, serializer)
        {
            // The array is sized from the header's count. The loop below reads exactly that many
            // values from the payload, and any bytes left over are not read.
            Parameters = new object[Header.GenericParameterCount];

            using (var stream = new MemoryStream(dataBytes))
            {
                using (var sr = new BinaryReader(stream))
                {
                    for (int copyIndex = 0; copyIndex < Header.GenericParameterCount; copyIndex++)
                    {
                        // The V2 flag must match the one used in OnSerialize, or the reader would
                        // not decode what the writer produced.
                        Parameters[copyIndex] = serializer.Deserialize(sr, Header.CommandVersion == CommandVersion.V2);
                    }
                }
            }
        }

        /// <summary>
        /// Executes serializing of concrete commands, which must be overriden in derived classes.
        /// </summary>
        /// <param name="commandStream">The command stream.</param>
        protected override void OnSerialize(MemoryStream commandStream)
        {
            // The writer is opened with leaveOpen set to true, so disposing it leaves
            // commandStream usable for whatever is written after this.
            using (var ms = new BinaryWriter(commandStream, Encoding.UTF8, true))
            {
                foreach (object parameter in Parameters)
                {
                    Serializer.Serialize(ms, parameter, Header.CommandVersion == CommandVersion.V2);
                }
            }
        }

        /// <summary>
        /// Builds text such as NetCommandGeneric[Cmd(7), Request](null, "", 5). The command and
        /// RequestId are followed by the direction and a comma-separated list of parameters.
        /// </summary>
        public override string ToString()
        {
            var returnString = new StringBuilder("NetCommandGeneric[");
            returnString.AppendFormat("{0}({1}), ", Header.Command, Header.RequestId);
            returnString.Append(Header.CommandDirection.ToString() + "](");
            for (int copyIndex = 0; copyIndex < Parameters.Length; copyIndex++)
            {
                bool lastIndex = (copyIndex == Parameters.Length - 1);
                object parameter = Parameters[copyIndex];
                string stringParam;

                if (parameter == null)
                {
                    stringParam = "null";
                }
                else if (parameter is string && (string)parameter == string.Empty)
                {
                    stringParam = "\"\"";
                }
                else
                {
                    stringParam = parameter.ToString();
                }

                returnString.Append(stringParam);
                if (!lastIndex)
                {
                    returnString.Append(", ");
                }
            }
            returnString.Append(")");
            return returnString.ToString();
        }

        public string GetCommandName()
        {
            return Header.Command.ToString();
        }

        public INetCommandGeneric CreateResponse(params object[] returnValues)
        {
            // Goes through the four-argument constructor, so a response always carries frame
            // Version1 and command version V1, whatever the request used.
            return WithRequestId(new NetCommandGeneric<TCmd>(Header.Command, CommandDirection.Response, returnValues, Serializer));
        }

        private INetCommandGeneric WithRequestId(NetCommandGeneric<TCmd> response)
        {
            // This overwrites the fresh id the new header got, making the response carry the
            // request's RequestId.
            response.Header.RequestId = Header.RequestId;
            return response;
        }

        public INetCommandGeneric CreateVoidResponse()
        {
            // A response with no parameters: the header count is 0 and the payload is empty.
            return WithRequestId(new NetCommandGeneric<TCmd>(Header.Command, CommandDirection.Response, new object[0], Serializer));
        }

        /// <summary>
        /// By convention a response's first parameter holds the return value. It is read with
        /// GetTypedParameter's rules, so a missing value or one of the wrong type gives default(T).
        /// </summary>
        public T GetReturnValue<T>()
        {
            return GetTypedParameter<T>(0);
        }
    }
}
