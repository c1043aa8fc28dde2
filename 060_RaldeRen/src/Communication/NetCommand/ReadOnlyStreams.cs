using System;
using System.IO;
using System.Threading.Tasks;
using RaldeRen.NetCommands;

namespace RaldeRen.Communication.NetCommand
{
    /// <summary>
    /// What travels over the wire in place of a stream: the id under which the sending side keeps the
    /// stream, and the stream's state when it was sent.
    /// </summary>
    public class RemStreamInfo
    {
        [Order(1)]
        public Guid Id { get; set; }

        [Order(2)]
        public long Length { get; set; }

        [Order(3)]
        public long Position { get; set; }

        [Order(4)]
        public bool CanSeek { get; set; }
    }

    /// <summary>
    /// What travels over the wire in place of a CancellationToken; cancelling the local token sends a
    /// cancel command with this id.
    /// </summary>
    public class RemCancellationToken
    {
        [Order(1)]
        public Guid Id { get; set; }
    }

    /// <summary>
    /// Reads a stream that stays on the remote side: every call is a command to the service that
    /// keeps the stream under <see cref="RemStreamInfo.Id"/>.
    /// </summary>
    public class ReadOnlyStreamProxy<T> : IReadOnlyStream<T>, IDisposable
    {
        protected readonly RemStreamInfo streamInfo;
        private readonly IStreamNetCommandService service;

        public ReadOnlyStreamProxy(RemStreamInfo streamInfo, IStreamNetCommandService service, ClientInfo recipient = null)
        {
            this.streamInfo = streamInfo ?? throw new ArgumentNullException(nameof(streamInfo));
            this.service = service ?? throw new ArgumentNullException(nameof(service));
            Recipient = recipient;
            Position = streamInfo.Position;
        }

        /// <summary>
        /// The client that holds the stream.
        /// </summary>
        public ClientInfo Recipient { get; }

        public long Length => streamInfo.Length;

        public long Position { get; private set; }

        public bool CanSeek => streamInfo.CanSeek;

        public async Task<T[]> ReadAsync(int count)
        {
            var data = await service.StreamReadAsync<T>(Recipient, streamInfo.Id, count).ConfigureAwait(false) ?? Array.Empty<T>();
            Position += data.Length;
            return data;
        }

        public async Task<long> SeekAsync(long offset, SeekOrigin origin)
        {
            Position = await service.StreamSeekAsync(Recipient, streamInfo.Id, offset, origin).ConfigureAwait(false);
            return Position;
        }

        public Task CloseAsync()
        {
            return service.StreamCloseAsync(Recipient, streamInfo.Id);
        }

        public void Dispose()
        {
            // Closing tells the remote side it may release the stream; a failure on a lost
            // connection changes nothing here.
            CloseAsync().ContinueWith(t => _ = t.Exception, TaskScheduler.Default);
        }
    }

    /// <summary>
    /// Offers a local <see cref="Stream"/> as the byte stream a service sends or receives; the remote
    /// side reads it through the stream commands.
    /// </summary>
    public class ReadOnlyStreamWrapper : IReadOnlyStream<byte>, IDisposable
    {
        private readonly Stream stream;

        public ReadOnlyStreamWrapper(Stream stream)
        {
            this.stream = stream ?? throw new ArgumentNullException(nameof(stream));
        }

        public long Length => stream.Length;

        public long Position => stream.Position;

        public bool CanSeek => stream.CanSeek;

        /// <summary>
        /// Returns up to count bytes; an empty array at the end of the stream.
        /// </summary>
        public async Task<byte[]> ReadAsync(int count)
        {
            var buffer = new byte[count];
            var read = 0;
            while (read < count)
            {
                var n = await stream.ReadAsync(buffer, read, count - read).ConfigureAwait(false);
                if (n == 0)
                {
                    break;
                }
                read += n;
            }
            if (read < count)
            {
                Array.Resize(ref buffer, read);
            }
            return buffer;
        }

        public Task<long> SeekAsync(long offset, SeekOrigin origin)
        {
            return Task.FromResult(stream.Seek(offset, origin));
        }

        public Task CloseAsync()
        {
            stream.Dispose();
            return Task.CompletedTask;
        }

        public void Dispose()
        {
            stream.Dispose();
        }
    }
}
