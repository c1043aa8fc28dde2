/*
 * Provides a Stream whose bytes pass between two in-process ends as chunks in asynchronous
 * producer-consumer queues. Each stream creates the queue it reads from; its write queue is
 * assigned from inside the assembly, and IsConnected is true only after that. Write copies each
 * call's bytes into one new chunk and enqueues it. ReadAsync dequeues chunks and hands each out
 * across as many reads as needed, keeping the partly read chunk in fields guarded by an async
 * lock. Close completes the receive queue and drops it.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

using RaldeRen.Async;

namespace RaldeRen.Communication.TransportChannels.Local
{
    internal class LocalStream : Stream
    {
        #region Fields

        /// <summary>
        /// Lets only one reader at a time dequeue and advance currentChunk and
        /// currentChunkPosition.
        /// </summary>
        private readonly AsyncLockWithQueue lockForRead = new AsyncLockWithQueue();

        /// <summary>
        /// Chunk being consumed, or null when the next read must dequeue; currentChunkPosition is
        /// the index of its first unread byte.
        /// </summary>
        private byte[] currentChunk;
        private int currentChunkPosition;

        private AsyncProducerConsumerQueue<byte[]> readStream;
        private AsyncProducerConsumerQueue<byte[]> writeStream;

        #endregion

        #region Constructors

        public LocalStream()
        {
            this.ReceiveStream = new AsyncProducerConsumerQueue<byte[]>();
        }

        #endregion

        #region Publics Properties

        /// <summary>
        /// Synchronized accessors lock on the instance, so a Close that clears this is seen
        /// consistently by other threads.
        /// </summary>
        public AsyncProducerConsumerQueue<byte[]> ReceiveStream
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            get => this.readStream;

            [MethodImpl(MethodImplOptions.Synchronized)]
            internal set => this.readStream = value;
        }

        public AsyncProducerConsumerQueue<byte[]> WriteStream
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            get => this.writeStream;

            [MethodImpl(MethodImplOptions.Synchronized)]
            internal set => this.writeStream = value;
        }

        #endregion

        #region Overloads of Stream

        /// <summary>
        /// CanRead turns false after Close, while CanWrite and IsConnected depend only on whether a
        /// write queue was assigned.
        /// </summary>
        public override bool CanRead => this.ReceiveStream != null;

        public override bool CanSeek => false;

        public override bool CanWrite => this.WriteStream != null;

        public override long Length
        {
            get { throw new NotSupportedException(); }
        }

        public override long Position
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        public bool IsConnected
        {
            get
            {
                return this.WriteStream != null;
            }
        }

        /// <summary>
        /// Completing adding stops any further chunks from entering the receive queue. Clearing the
        /// reference makes later reads and writes throw ObjectDisposedException.
        /// </summary>
        public override void Close()
        {
            base.Close();

            if (this.ReceiveStream != null)
            {
                this.ReceiveStream.CompleteAdding();
                this.ReceiveStream = null;
            }
        }

        public override void Flush()
        {
            // do nothing
        }

        /// <summary>
        /// Returns at most count bytes, all from one chunk. Example: reading a 10-byte chunk with
        /// count 4 returns 4 and leaves the position at 4. A next read with count 8 finds 6 bytes
        /// available, returns 6 and clears the chunk, so the following read dequeues a new one.
        /// </summary>
        public override async Task<int> ReadAsync(byte[] buffer, int offset, int count, CancellationToken cancellationToken = default(CancellationToken))
        {
            if (buffer == null)
            {
                throw new ArgumentNullException(nameof(buffer));
            }
            // Offset must index inside buffer and offset plus count must fit in it. A zero count
            // returns 0 before the queue or the lock is touched.
            if (offset < 0 || (offset >= buffer.Length))
            {
                throw new ArgumentOutOfRangeException(nameof(offset));
            }
            if ((count < 0 || offset + count > buffer.Length))
            {
                throw new ArgumentOutOfRangeException(nameof(count));
            }
            if (count == 0)
            {
                return 0;
            }

            // The queue is read once into a local, so a concurrent Close cannot clear it between
            // this check and the dequeue.
            AsyncProducerConsumerQueue<byte[]> readQueue = this.ReceiveStream;
            if (readQueue == null)
            {
                throw new ObjectDisposedException(this.GetType().Name);
            }

            int numBytes;
            using (await this.lockForRead.LockAsync().ConfigureAwait(false))
            {
                if (this.currentChunk == null)
                {
                    // Waits here while holding the read lock, so other readers wait behind this
                    // one until a chunk arrives.
                    byte[] data = await readQueue.DequeueAsync(cancellationToken).ConfigureAwait(false);

                    this.currentChunk = data;
                    this.currentChunkPosition = 0;
                }

                int availableBytes = this.currentChunk.Length - this.currentChunkPosition;
                // The test is strictly greater than: when exactly count bytes remain, the else
                // branch takes them all and releases the chunk.
                if (availableBytes > count)
                {
                    numBytes = count;
                    Buffer.BlockCopy(this.currentChunk, this.currentChunkPosition, buffer, offset, count);
                    this.currentChunkPosition += count;
                }
                else
                {
                    numBytes = availableBytes;
                    Buffer.BlockCopy(this.currentChunk, this.currentChunkPosition, buffer, offset, numBytes);

                    this.currentChunk = null;
                    this.currentChunkPosition = 0;
                }
            }

            return numBytes;
        }

        /// <summary>
        /// Only asynchronous reads are supported; synchronous callers get NotSupportedException.
        /// </summary>
        public override int Read(byte[] buffer, int offset, int count)
        {
            throw new NotSupportedException();
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            throw new NotSupportedException();
        }

        public override void SetLength(long value)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Each call with a count above zero becomes exactly one chunk on the write queue.
        /// </summary>
        public override void Write(byte[] buffer, int offset, int count)
        {
            if (buffer == null)
            {
                throw new ArgumentNullException(nameof(buffer));
            }
            if ((offset < 0) || (offset > buffer.Length))
            {
                throw new ArgumentOutOfRangeException(nameof(offset));
            }
            if ((count < 0) || (count > (buffer.Length - offset)))
            {
                throw new ArgumentOutOfRangeException(nameof(count));
            }

            if (count == 0)
            {
                return;
            }

            // Disposal is checked on the receive queue because Close clears only that one.
            if (this.ReceiveStream == null)
            {
                throw new ObjectDisposedException(this.GetType().Name);
            }

            AsyncProducerConsumerQueue<byte[]> writeQueue = this.WriteStream;
            if (writeQueue == null)
            {
                throw new InvalidOperationException("write queue isn't connected");
            }

            // Copying separates the chunk from the caller's buffer, so the caller may reuse the
            // buffer as soon as Write returns.
            byte[] data = new byte[count];
            Buffer.BlockCopy(buffer, offset, data, 0, count);

            writeQueue.Enqueue(data);
        }

        #endregion

    }
}
