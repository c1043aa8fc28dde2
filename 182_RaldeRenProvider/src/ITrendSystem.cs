using System.Collections.Generic;

namespace RaldeRen.Provider
{
    /// <summary>
    /// The trend system: archives, their trends and the trend configuration.
    /// Objects are found by name (languages and unit states by LCID), inside their parent where they have one.
    /// </summary>
    public interface ITrendSystem : ISystem
    {
        bool DeleteArchive(string name);

        bool DeleteTrend(string parentName, string name);

        Archive GetArchive(string name);

        IEnumerable<Archive> GetArchives();

        Trend GetTrend(string parentName, string name);

        TrendConfiguration GetTrendConfiguration();

        IEnumerable<Trend> GetTrends(string parentName);

        bool InsertArchive(Archive item);

        bool InsertTrend(string parentName, Trend item);

        bool UpdateArchive(string name, Archive item);

        bool UpdateTrend(string parentName, string name, Trend item);

        bool UpdateTrendConfiguration(TrendConfiguration item);

        bool InsertTrends(string parentName, IEnumerable<Trend> items);

        bool DeleteArchives(IEnumerable<string> names);

        bool DeleteTrends(string parentName, IEnumerable<string> names);

        bool InsertArchives(IEnumerable<Archive> items);

        bool UpdateArchives(IEnumerable<string> names, IEnumerable<Archive> items);

        bool UpdateTrends(string parentName, IEnumerable<string> names, IEnumerable<Trend> items);
    }
}
