/*
 * Serves a fixed array of historical alarm items as a seekable read-only stream held in memory.
 * Every operation finishes synchronously and returns a completed task.
 */
using System.Linq;
using System.IO;
using System.Threading.Tasks;
using System.Collections.Generic;
using RaldeRen.Runtime.System.Alarm;
using RaldeRen.Communication.NetCommand;
using RaldeRen.Runtime.Shared;

namespace RaldeRen.Runtime.System.Alarm
{
    internal class HistoricalAlarmItemStream : IReadOnlyStream<HistoricalAlarmItem>
    {
        private readonly HistoricalAlarmItem[] data;

        public HistoricalAlarmItemStream(IEnumerable<HistoricalAlarmItem> data)
        {
            Guard.ThrowIfArgumentNull(nameof(data), data);
            // The sequence is copied to an array once, so later changes to the source are not
            // seen.
            this.data = data.ToArray();
        }

        public long Length
        {
            get { return this.data.Length; }
        }

        public long Position { get; private set; }

        public bool CanSeek { get; } = true;

        public Task<long> SeekAsync(long offset, SeekOrigin origin)
        {
            switch (origin)
            {
                case SeekOrigin.Current:
                    this.Position += offset;
                    break;

                case SeekOrigin.End:
                    this.Position = this.Length + offset;
                    break;

                case SeekOrigin.Begin:
                default:
                    this.Position = offset;
                    break;
            }
            // Position is clamped to the range 0 to Length, and an unknown origin acts like Begin.
            // With Length 10, Seek(-3, End) gives 7; a following Seek(5, Current) gives 12, which
            // is clamped to 10.
            if (this.Position < 0)
                this.Position = 0;
            else if (this.Position > this.Length)
                this.Position = this.Length;

            return Task.FromResult(this.Position);
        }

        public Task<HistoricalAlarmItem[]> ReadAsync(int count)
        {
            var result = this.data.Skip((int)Position).Take(count).ToArray();
            // Position advances by the number of items actually returned, so a read at the end
            // gives an empty array.
            this.Position += result.Length;

            return Task.FromResult(result);
        }

        public Task CloseAsync()
        {
            // There is nothing to release.
            return Task.CompletedTask;
        }
    }
}
