/*
 * Contract for trend archives: it lists archives and their trends, reads properties, fetches
 * historical data, switches trends on or off, and raises TrendDataRecorded.
 */
using System;
using System.Threading.Tasks;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.System;

namespace RaldeRen.Runtime.System.Trend
{
  public interface ITrendManager : ISystemManager
  {
    event EventHandler<TrendDataRecordedEventArgs> TrendDataRecorded;

    Task<string[]> GetArchiveNamesAsync();
    Task<RemArchiveProps> GetArchivePropertiesAsync(string archiveName);
    Task<string[]> GetTrendNamesAsync(string archiveName);
    Task<RemTrendProps> GetTrendInfoAsync(string strArchive, string strTrend);
    /// <summary>
    /// xFrom and xTo are typed as object, so this signature does not fix what kind of bound they
    /// hold.
    /// </summary>
    Task<RemGetHistoricalTrendDataResult> GetHistoricalTrendDataAsync(string strArchive, string[] strTrends, string strFile,
                                                                      object xFrom, object xTo, int nMaxSamples);
    Task<bool> SetTrendStateAsync(string archiveName, string[] trendNames, bool state);
  }
}
