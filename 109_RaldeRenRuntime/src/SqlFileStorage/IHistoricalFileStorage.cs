/*
 * Extends file storage with historical files: an id, a current flag, a system LCID, creation from
 * an index-file entry, and finalizing with a close time and an optional file name.
 */
using System;
using System.Threading.Tasks;
using RaldeRen.Runtime.PowerFail;

namespace RaldeRen.Runtime.SqlFileStorage
{
    public interface IHistoricalFileStorage : IFileStorage
    {
        int Id { get; }
        DateTimeOffset? FinalizedTimestamp { get; }
        bool Current { get; }
        int SystemLcid { get; }
        Task CreateAsync(IPowerFailureServer server, IndexFileFileEntry fileDbEntry, int systemLcid);
        Task FinalizeAsync(DateTimeOffset closeTimestamp, string historicalFileName = null);
    }

    /// <summary>
    /// The generic form adds saving an array of entries of one entry type, returning a bool.
    /// </summary>
    public interface IHistoricalFileStorage<T> : IHistoricalFileStorage where T : IHistoricalFileEntry
    {
        Task<bool> SaveEntriesAsync(T[] e);
    }
}
