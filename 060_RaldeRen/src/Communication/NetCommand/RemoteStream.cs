/*
 * Adapts a remote read-only byte stream to a forward-only System.IO.Stream by forwarding reads;
 * seeking, writing and setting the length throw NotSupportedException. Length and Position are
 * read straight from the remote, and the synchronous Read blocks on the asynchronous path until
 * the remote answers.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace RaldeRen.Communication.NetCommand
{
    /// <summary>
    /// Reads a byte stream that a service offers (<see cref="IReadOnlyStream{T}"/>) as a local
    /// <see cref="Stream"/>; the remote side is closed by its owner.
    /// </summary>
    public class RemoteStream : Stream
    {
        private readonly IReadOnlyStream<byte> remote;

        public RemoteStream(IReadOnlyStream<byte> remote)
        {
            this.remote = remote ?? throw new ArgumentNullException(nameof(remote));
        }

        public override bool CanRead => true;
        public override bool CanSeek => false;
        public override bool CanWrite => false;
        public override long Length => remote.Length;
        public override long Position { get => remote.Position; set => throw new NotSupportedException(); }

        public override int Read(byte[] buffer, int offset, int count) =>
            ReadAsync(buffer, offset, count, CancellationToken.None).GetAwaiter().GetResult();

        public override async Task<int> ReadAsync(byte[] buffer, int offset, int count, CancellationToken cancellationToken)
        {
            // Each call asks the remote for count bytes and copies whatever comes back. A null
            // answer returns 0, which Stream callers take as the end of the data.
            var data = await remote.ReadAsync(count).ConfigureAwait(false);
            if (data == null) return 0;
            // An empty array also yields 0, so readers stop as soon as the remote returns nothing.
            Array.Copy(data, 0, buffer, offset, data.Length);
            return data.Length;
        }

        public override void Flush() { }
        public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();
        public override void SetLength(long value) => throw new NotSupportedException();
        public override void Write(byte[] buffer, int offset, int count) => throw new NotSupportedException();
    }
}
