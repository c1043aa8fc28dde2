/*
 * Serves a fixed snapshot of log entries as a seekable read-only stream held in memory, and
 * returns already completed tasks.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using RaldeRen.Communication.NetCommand;
using RaldeRen.Runtime.Shared;
namespace RaldeRen.Runtime.System.Logging
{
	internal class HistoricalLoggingEntryStream : IReadOnlyStream<HistoricalLoggingEntry>, IStreamBase
	{
		private readonly HistoricalLoggingEntry[] data;

		public long Length => data.Length;

		public long Position
		{
			get;
			private set;
		}

		public bool CanSeek
		{
			get;
		} = true;


		public HistoricalLoggingEntryStream(IEnumerable<HistoricalLoggingEntry> data)
		{
			Guard.ThrowIfArgumentNull("data", data);
			// Copying to an array fixes Length and makes later changes to the source sequence
			// irrelevant.
			this.data = data.ToArray();
		}

		public Task<long> SeekAsync(long offset, SeekOrigin origin)
		{
			switch (origin)
			{
			case SeekOrigin.Current:
				Position += offset;
				break;
			case SeekOrigin.End:
				Position = Length + offset;
				break;
			default:
				Position = offset;
				break;
			}
			// Keeps Position within 0 to Length. With Length 10, SeekAsync(-3, End) gives 7, and a
			// following SeekAsync(5, Current) gives 12, which is clamped to 10.
			if (Position < 0)
			{
				Position = 0L;
			}
			else if (Position > Length)
			{
				Position = Length;
			}
			return Task.FromResult(Position);
		}

		public Task<HistoricalLoggingEntry[]> ReadAsync(int count)
		{
			// Near the end fewer than count entries come back, and at the end an empty array does.
			// Position advances only by the number actually returned.
			HistoricalLoggingEntry[] entries = data.Skip((int)Position).Take(count).ToArray();
			Position += entries.Length;
			return Task.FromResult(entries);
		}

		public Task CloseAsync()
		{
			return Task.CompletedTask;
		}
	}
}
