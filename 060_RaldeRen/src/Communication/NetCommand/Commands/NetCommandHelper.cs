/*
 * Reads and writes framed commands on a stream. A frame is the fixed-size header followed by
 * exactly DataLength payload bytes. The read path fills the header from a buffer and deserializes
 * it into a factory-made header, which checks the checksum. It then reads the payload and has the
 * factory build the command. Ending the stream early at either stage returns null rather than
 * throwing. The synchronous overloads delegate to the asynchronous one. Writing serializes the
 * whole command first and then writes it under a lock on the stream.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.Threading;

namespace RaldeRen.Communication.NetCommand.Commands
{
    public static class NetCommandHelper
    {
        public static INetCommand ReadNetCommand(INetCommandFactory commandFactory, byte[] recievedData)
        {
            if (commandFactory == null)
            {
                throw new ArgumentNullException(nameof(commandFactory));
            }

            if (recievedData == null)
            {
                throw new ArgumentNullException(nameof(recievedData));
            }

            using (var stream = new MemoryStream(recievedData))
            {
                return ReadNetCommand(commandFactory, stream);
            }
        }

        public static INetCommand ReadNetCommand(INetCommandFactory commandFactory, Stream stream)
        {
            // Blocks on the asynchronous read. Exceptions arrive wrapped in an AggregateException,
            // as Task.Result wraps them.
            return ReadNetCommandAsync(commandFactory, stream).Result;
        }

        public static async Task<INetCommand> ReadNetCommandAsync(INetCommandFactory commandFactory, Stream stream, CancellationToken ct = default(CancellationToken))
        {
            if (commandFactory == null)
            {
                throw new ArgumentNullException(nameof(commandFactory));
            }

            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }
            // Null here means the stream ended before a full header arrived. A stream that is
            // already at its end gives null, not an exception.
            var buffer = await ReadByteArrayAsync(stream, NetCommandHeader.HeaderSize, ct).ConfigureAwait(false);
            if (buffer == null)
            {
                return null;
            }

            var readHeader = commandFactory.CreateCommandHeader();
            // Deserialize throws InvalidOperationException on a checksum mismatch, so a corrupt
            // header never reaches the payload read.
            readHeader.Deserialize(buffer);

            // A DataLength of 0 gives an empty array rather than null, because the read loop never
            // runs.
            var receivedBytes = await ReadByteArrayAsync(stream, readHeader.DataLength, ct).ConfigureAwait(false);
            if (receivedBytes == null)
            {
                return null;
            }

            return commandFactory.CreateCommand(readHeader, receivedBytes);
        }

        private const int InitialReadBufferSize = 81920;

        private static byte[] GrowReadBuffer(byte[] readBuffer, uint arrayLength)
        {
            // Doubles the buffer, but never below 81920 bytes and never past arrayLength. For
            // 200000 bytes the size goes 81920, 163840, 200000. A length above int.MaxValue makes
            // the checked cast throw OverflowException.
            long newLength = Math.Min((long)arrayLength, Math.Max((long)InitialReadBufferSize, (long)readBuffer.Length * 2));
            Array.Resize(ref readBuffer, checked((int)newLength));
            return readBuffer;
        }

        private static async Task<byte[]> ReadByteArrayAsync(Stream stream, uint arrayLength, CancellationToken ct = default(CancellationToken))
        {
            // The first buffer is at most 81920 bytes, so a large DataLength from the header only
            // grows memory as bytes actually arrive. The returned array ends up exactly
            // arrayLength long.
            byte[] readBuffer = new byte[Math.Min(arrayLength, (uint)InitialReadBufferSize)];

            int bytesRead = 0;

            while (bytesRead < arrayLength)
            {
                if (bytesRead == readBuffer.Length)
                {
                    readBuffer = GrowReadBuffer(readBuffer, arrayLength);
                }

                // Each read is limited to the space left in the buffer, which is never past
                // arrayLength, so the loop stops at exactly arrayLength bytes.
                int realyReadBuffer = await stream.ReadAsync(readBuffer, bytesRead, readBuffer.Length - bytesRead, ct).ConfigureAwait(false);
                if (realyReadBuffer == 0) // end of stream
                {
                    return null;
                }

                bytesRead += realyReadBuffer;
            }

            return readBuffer;
        }

        private static byte[] ReadByteArray(Stream stream, uint arrayLength)
        {
            byte[] readBuffer = new byte[Math.Min(arrayLength, (uint)InitialReadBufferSize)];

            int bytesRead = 0;

            while (bytesRead < arrayLength)
            {
                if (bytesRead == readBuffer.Length)
                {
                    readBuffer = GrowReadBuffer(readBuffer, arrayLength);
                }

                int realyReadBuffer = stream.Read(readBuffer, bytesRead, readBuffer.Length - bytesRead);
                if (realyReadBuffer == 0) // end of stream
                {
                    return null;
                }

                bytesRead += realyReadBuffer;
            }

            return readBuffer;
        }

        public static void WriteNetCommand(INetCommand command, Stream stream)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            byte[] commandBytes = command.Serialize();

            // The command is serialized before taking the lock. The lock keeps whole frames from
            // interleaving only among callers that lock the same stream object.
            lock (stream)
            {
                stream.Write(commandBytes, 0, commandBytes.Length);
            }
        }

        public static byte[] SyncSequenceBytes = new byte[] { 0xCA, 0xFE };
    }
}
