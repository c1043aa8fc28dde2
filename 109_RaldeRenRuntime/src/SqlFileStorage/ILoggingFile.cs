/*
 * A historical file that also holds notes; it saves one logging entry synchronously and reads
 * entries given a count and clauses.
 */
using System.Collections.Generic;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.StorageServer;

namespace RaldeRen.Runtime.SqlFileStorage
{
    public interface ILoggingFile : IHistoricalFileStorage, IHistoricalNotesFile
    {
        int SaveEntry(RemHistoricalLoggingEntry loggingEntry);
        IStoredEntry[] GetHistoricalEntries(int count, IEnumerable<IClause> whereStatements);
    }
}
