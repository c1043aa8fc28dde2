/*
 * Declares notes for a historical file: adding returns an int, change and remove take a note id,
 * and reads filter by where clauses.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.StorageServer;

namespace RaldeRen.Runtime.SqlFileStorage
{
    public interface IHistoricalNotesFile

    {
        Task<int> AddNoteAsync(StorableNote storableNote);
        Task<bool> ChangeNoteAsync(int noteId, string noteText);
        Task<bool> RemoveNoteAsync(int noteId);
        Task<RemHistoricalNote[]> GetNotesAsync(IEnumerable<IClause> whereStatements);
    }
}
