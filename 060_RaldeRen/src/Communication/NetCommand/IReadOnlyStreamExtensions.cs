namespace RaldeRen.Communication.NetCommand;

/// <summary>
/// Reads a NetCommand stream to its end in batches (used by the runtime contract 106 and its clients).
/// </summary>
public static class IReadOnlyStreamExtensions
{
    /// <summary>
    /// Reads from the current position until a read returns no entries.
    /// </summary>
    public static async Task<T[]> ReadToEndAsync<T>(this IReadOnlyStream<T> stream, int batchSizePerRead = 3000)
    {
        if (batchSizePerRead <= 0)
        {
            throw new ArgumentOutOfRangeException(nameof(batchSizePerRead));
        }
        var results = new List<T>();
        T[] batch;
        do
        {
            batch = await stream.ReadAsync(batchSizePerRead).ConfigureAwait(false);
            results.AddRange(batch);
        }
        while (batch.Length > 0);
        return results.ToArray();
    }
}
