/*
 * Notes on historical data scoped by context name: adding returns an int, change and remove take a
 * note id, and reads filter by clauses.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using RaldeRen.RemoteService;

namespace RaldeRen.Runtime.StorageServer
{
    public interface IHistoricalNotesStorageHandler
    {
        Task<int> AddNoteAsync(string contextName, StorableNote historicalNote);
        Task<bool> ChangeNoteAsync(string contextName, int noteId, string noteText);
        Task<bool> RemoveNoteAsync(string contextName, int noteId);
        Task<RemHistoricalNote[]> GetNotesAsync(string contextName, IEnumerable<IClause> whereStatements);
    }
}
