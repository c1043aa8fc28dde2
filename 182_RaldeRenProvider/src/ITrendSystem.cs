using System.Collections.Generic;

namespace RaldeRen.Provider
{
    /// <summary>
    /// The trend system: archives, their trends and the trend configuration.
    /// Objects are found by name (languages and unit states by LCID), inside their parent where they have one.
    /// </summary>
    public interface ITrendSystem : ISystem
    {
        void DeleteArchive(string name);

        void DeleteTrend(string parentName, string name);

        Archive GetArchive(string name);

        IEnumerable<Archive> GetArchives();

        Trend GetTrend(string parentName, string name);

        TrendConfiguration GetTrendConfiguration();

        IEnumerable<Trend> GetTrends(string parentName);

        void InsertArchive(Archive item);

        void InsertTrend(string parentName, Trend item);

        void UpdateArchive(string name, Archive item);

        void UpdateTrend(string parentName, string name, Trend item);

        void UpdateTrendConfiguration(TrendConfiguration item);
    }
}
