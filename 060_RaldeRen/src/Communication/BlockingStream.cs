/*
 * Provides a one-way, in-memory pipe. Write copies each nonempty block into its own array and
 * queues it in a BlockingCollection, and Read takes those blocks in order, blocking while the
 * queue is empty. A block that is only partly read is held in currentChunk with its offset, so
 * later reads continue from there. SetEndOfStream marks that no more blocks will come; once the
 * queue is drained after that, Read throws ObjectDisposedException instead of blocking.
 */
namespace RaldeRen.Communication
{
    using System;
    using System.Collections.Concurrent;
    using System.IO;

    internal class BlockingStream : Stream
    {
        private readonly BlockingCollection<byte[]> chunks;
        private readonly object lockForRead;

        /// <summary>
        /// The block being drained by Read and the offset of its next unread byte; null means the
        /// next read must take a new block.
        /// </summary>
        private byte[] currentChunk;
        private int currentChunkPosition;

        public BlockingStream()
        {
            this.chunks = new BlockingCollection<byte[]>();
            this.lockForRead = new object();
        }

        public override bool CanRead => true;
        public override bool CanSeek => false;
        public override bool CanWrite => !this.chunks.IsAddingCompleted;
        public override long Length => throw new NotSupportedException();

        public override long Position
        {
            get => throw new NotSupportedException();
            set => throw new NotSupportedException();
        }

        public override void Close()
        {
            base.Close();
            this.chunks?.Dispose();
        }

        public override void Flush()
        { }

        public override int Read(byte[] buffer, int offset, int count)
        {
            if (buffer == null)
            {
                throw new ArgumentNullException(nameof(buffer));
            }
            // Offset must point inside the buffer, so a zero-length buffer is rejected even when
            // count is 0.
            if (offset < 0 || offset >= buffer.Length)
            {
                throw new ArgumentOutOfRangeException(nameof(offset));
            }
            if (count < 0 || offset + count > buffer.Length)
            {
                throw new ArgumentOutOfRangeException(nameof(count));
            }

            // IsCompleted holds only after SetEndOfStream and once every queued block has been
            // taken, so reads still drain what was written before the end was marked.
            if (this.chunks.IsCompleted && this.currentChunk == null)
            {
                throw new ObjectDisposedException(this.GetType().Name);
            }
            if (count == 0)
            {
                return 0;
            }

            // Serializes readers so two threads cannot take blocks, or advance the offset of the
            // same block, at once. A reader blocked in Take keeps the lock, and other readers wait
            // behind it.
            lock (this.lockForRead)
            {
                if (this.currentChunk == null)
                {
                    this.currentChunk = this.chunks.Take();
                    this.currentChunkPosition = 0;
                }

                // A read never crosses into the next block. For example, with a 10-byte block,
                // Read with count 4 returns 4 and leaves the offset at 4. Read with count 8 then
                // finds 6 bytes left, returns 6 and clears the block, and only the following read
                // takes a new one.
                var currentLength = this.currentChunk.Length - this.currentChunkPosition;
                int returnLength;
                if (currentLength > count)
                {
                    returnLength = count;
                    Buffer.BlockCopy(this.currentChunk, this.currentChunkPosition, buffer, offset, count);
                    this.currentChunkPosition += count;
                }
                else
                {
                    returnLength = currentLength;
                    Buffer.BlockCopy(this.currentChunk, this.currentChunkPosition, buffer, offset, returnLength);
                    this.currentChunk = null;
                    this.currentChunkPosition = 0;
                }

                return returnLength;
            }
        }

        public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();

        public void SetEndOfStream()
        {
            this.chunks.CompleteAdding();
        }

        public override void SetLength(long value) => throw new NotSupportedException();

        public override void Write(byte[] buffer, int offset, int count)
        {
            if (buffer == null)
            {
                throw new ArgumentNullException(nameof(buffer));
            }
            if (offset < 0 || offset > buffer.Length)
            {
                throw new ArgumentOutOfRangeException(nameof(offset));
            }
            if (count < 0 || count > buffer.Length - offset)
            {
                throw new ArgumentOutOfRangeException(nameof(count));
            }

            // IsCompleted is false while blocks remain queued. A write after SetEndOfStream can
            // therefore pass this check, and Add itself refuses it by throwing
            // InvalidOperationException once adding is complete.
            if (this.chunks.IsCompleted)
            {
                throw new ObjectDisposedException(this.GetType().Name);
            }
            if (count == 0)
            {
                return;
            }

            // Copies the bytes so the caller may reuse its buffer as soon as Write returns.
            var datagram = new byte[count];
            Buffer.BlockCopy(buffer, offset, datagram, 0, count);
            this.chunks.Add(datagram);
        }

    }
}
