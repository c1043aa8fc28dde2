using System;
using System.IO;

namespace RaldeRen.Communication.NetCommand.Commands
{
    /// <summary>
    /// The size of the basic common header field (always the same size for all commands).
    /// </summary>
    public static class NetCommandHeader
    {
        //++++++++CONTENT++++++++ /                          TYPE            BYTE-COUNT   
        //public  byte            FrameVersion               [BYTE]          [1]                     
        //public  byte            CommandVersion              [BYTE]          [1]                     
        //public  byte            DataFormat                 [BYTE]          [1]
        //public  byte            RequestId                  [UINT32]        [4]
        //public  T               Command;                   [Int32]         [4]
        //public  CommandType     CommandType;               [Int32]         [4]
        //public  byte            GenericParameterCount;     [BYTE]          [1]
        //public  CommandDirection CommandDirection;          [Int32]         [4]
        //public  uint            DataLength;                [UINT32]        [4]
        //public  byte            Checksum;                  [BYTE]          [1]    
        //------------------------------------------------------------------------
        //                                                    HEADERSIZE      [25] 
        /// <summary>
        /// The header size.
        /// </summary>
        public static readonly uint HeaderSize = 25;
        //++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++
    }

    /// <summary>
    /// Represents the header, containing the command/request type and other
    /// command specific information. This information need to be serialized and send
    /// with every command.
    /// </summary>
    /// <typeparam name="T">Request command type</typeparam>
    public class NetCommandHeader<T> : INetCommandHeader
    {

        /// <summary>
        /// Changes the entry FrameVersion.
        /// </summary>
        public CommandFrameVersion FrameVersion { get; internal set; }

        /// <summary>
        /// Changes the entry CommandVersion.
        /// Versions of the commands.
        /// </summary>
        public CommandVersion CommandVersion { get; internal set; }

        /// <summary>
        /// Changes the entry DataFormat.
        /// </summary>
        public CommandDataFormat DataFormat { get; internal set; }

        /// <summary>
        /// Id to prevent race conditions by recieving response
        /// </summary>
        public uint RequestId { get; set; }

        /// <summary>
        /// The type of the command to send (e.g. enumeration of reqeust type).
        /// </summary>
        public T Command { get; internal set; }

        /// <summary>
        /// Changes the entry CommandType.
        /// </summary>
        public CommandType CommandType { get; internal set; }

        /// <summary>
        /// Changes the entry GenericParameterCount. Value is ignored if CommandType is not Generic.
        /// </summary>
        public byte GenericParameterCount { get; internal set; }

        /// <summary>
        /// Gets or sets the command direction, use Request mode for requests and Response for answers.
        /// </summary>
        public CommandDirection CommandDirection { get; internal set; }

        /// <summary>
        /// Gets the data length. This value is set after a command could be serialized.
        /// </summary>
        public uint DataLength { get; internal set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="NetCommandHeader{TCmd}" /> class 
        /// with a unique request id.
        /// </summary>
        internal NetCommandHeader()
        {
            //generate unique id
            RequestId = RequestIdGenerator.CreateId();
        }

        /// <summary>
        /// Serializes the header.
        /// </summary>
        internal void Serialize(MemoryStream commandStream)
        {
            // Fields are written in the order of the layout table: 1+1+1+4+4+4+1+4+4 = 24 bytes,
            // followed by the 1-byte checksum, giving HeaderSize 25. Deserialize reads them in the
            // same order.
            using (var stream = new MemoryStream((int)NetCommandHeader.HeaderSize))
            {
                using (BinaryWriter writer = new BinaryWriter(stream))
                {
                    //writes the data in the array of bytes
                    writer.Write((byte)FrameVersion);
                    writer.Write((byte)CommandVersion);
                    writer.Write((byte)DataFormat);
                    writer.Write(RequestId);
                    // Convert.ToInt32 requires Command to fit in 32 bits. A larger enum value
                    // throws OverflowException.
                    writer.Write(Convert.ToInt32(Command));
                    writer.Write((int)CommandType);
                    writer.Write(GenericParameterCount);
                    writer.Write((int)CommandDirection);
                    writer.Write(DataLength);

                    //calculate checksum
                    byte checksum = CalculateChecksum(stream.ToArray());
                    // The checksum covers only the 24 bytes written so far, not itself.
                    writer.Write(checksum);

                    //finalize bytes
                    stream.WriteTo(commandStream);
                }
            }
        }

        public void Deserialize(byte[] headerBytes)
        {
            using (var stream = new MemoryStream(headerBytes))
            {
                using (BinaryReader reader = new BinaryReader(stream))
                {
                    FrameVersion = (CommandFrameVersion)reader.ReadByte();
                    CommandVersion = (CommandVersion)reader.ReadByte();
                    DataFormat = (CommandDataFormat)reader.ReadByte();
                    RequestId = reader.ReadUInt32();
                    // Unboxing a boxed int only works when T is int or an enum with an int
                    // underlying type. Any other T throws InvalidCastException.
                    Command = (T)(object)reader.ReadInt32();
                    CommandType = (CommandType)reader.ReadInt32();
                    GenericParameterCount = reader.ReadByte();
                    CommandDirection = (CommandDirection)reader.ReadInt32();
                    DataLength = reader.ReadUInt32();
                    var checksum = reader.ReadByte();
                    // The checksum is recomputed over the first 24 received bytes as they arrived.
                    // headerBytes shorter than 25 bytes makes the reader throw
                    // EndOfStreamException first.
                    var checksumBytes = new byte[NetCommandHeader.HeaderSize - 1];
                    Buffer.BlockCopy(headerBytes, 0, checksumBytes, 0, checksumBytes.Length);

                    //check checksum
                    byte calculatedChecksum = CalculateChecksum(checksumBytes);
                    // All fields are already assigned when this check fails, so the message and
                    // the object show the received values.
                    if (checksum != calculatedChecksum)
                    {
                        throw new InvalidOperationException(string.Format("NetCommandHeader: Invalid checksum. Header={0}", ToString()));
                    }
                }
            }
        }

        /// <summary>
        /// The checksum is the low byte of the bitwise complement of the byte sum. A long sum
        /// cannot overflow for a header-sized array.
        /// </summary>
        private static byte CalculateChecksum(byte[] checksumBytes)
        {
            if (checksumBytes == null)
            {
                throw new ArgumentNullException(nameof(checksumBytes));
            }

            long sum = 0;
            foreach (byte byteValue in checksumBytes)
            {
                sum += byteValue;
            }

            // For example, bytes 0x01, 0x02 sum to 3, and ~3 & 0xFF is 0xFC. An empty array gives
            // 0xFF.
            return (byte)((~sum) & 0xFF);
        }

        public override string ToString()
        {
            return string.Format("Command={0}, CommandType={1}, CommandDirection={2}", Command, CommandType, CommandDirection);
        }

        public string CommandName => Command.ToString();
    }
}
