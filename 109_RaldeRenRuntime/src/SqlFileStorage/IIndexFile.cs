/*
 * Declares an index file of file entries. It can be validated or renewed, and entries are looked
 * up by id, name, path or as the current one, listed as historical or all, and inserted, updated
 * or deleted. Close is synchronous, unlike the other calls.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace RaldeRen.Runtime.SqlFileStorage
{
    public interface IIndexFile
    {
        Task<bool> ValidateAsync();
        Task RenewAsync();
        void Close();
        Task<IndexFileFileEntry> GetFileDbEntryByIdAsync(int id);
        Task<IndexFileFileEntry> GetFileDbEntryByNameAsync(string name);
        Task<IndexFileFileEntry> GetFileDbEntryByFilePathAsync(string filePath);
        Task<IndexFileFileEntry> GetCurrentFileDbEntryAsync();
        Task<IEnumerable<IndexFileFileEntry>> GetHistoricalFileDbEntriesAsync();
        Task<IEnumerable<IndexFileFileEntry>> GetFileDbEntriesAsync();
        Task InsertFileDbEntryAsync(IndexFileFileEntry fileDbEntry);
        Task UpdateFileDbEntryAsync(IndexFileFileEntry fileDbEntry);
        Task DeleteFileDbEntryAsync(int[] ids);
    }
}
