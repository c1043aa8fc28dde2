/*
 * A historical handler streaming RemSampleExt entries, with settings and notes; it also returns
 * index, previous-sample and next-sample tuples for trends outside xFrom to xTo.
 */
using System;
using System.Threading.Tasks;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.StorageServer;

namespace RaldeRen.Runtime.TrendServer
{
    public interface IHistoricalTrendDataStorageHandler : IHistoricalStorageHandler<RemSampleExt>, ICustomSettingsStorageHandler, IHistoricalNotesStorageHandler
    {
        Task<(uint index, RemSample previousSample, RemSample nextSample)[]> GetSamplesOutsideIntervallAsync(string fileName, string[] trendNames, DateTime xFrom, DateTime xTo);
    }
}
