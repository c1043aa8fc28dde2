using System.IO;
using System.Threading.Tasks;

namespace RaldeRen.Communication.NetCommand
{
    /// <summary>
    /// Copies a NetCommand byte stream into a local stream (a file sent by a client, for example).
    /// </summary>
    public static class ReadOnlyStreamCopyExtensions
    {
        public static async Task CopyToAsync(this IReadOnlyStream<byte> source, Stream destination, int batchSize = 81920)
        {
            byte[] buffer;
            while ((buffer = await source.ReadAsync(batchSize).ConfigureAwait(false)) is { Length: > 0 })
            {
                await destination.WriteAsync(buffer, 0, buffer.Length).ConfigureAwait(false);
            }
        }
    }
}
