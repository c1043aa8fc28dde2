/*
 * Exposes the keyed caches of project data as read-only properties; most are keyed by int, alarm
 * groups are keyed by uint, and item names map to uint values in a concurrent dictionary.
 */
using static RaldeRen.Server.Communicator;
using System.Collections.Concurrent;
using RaldeRen.Runtime;

namespace RaldeRen.Runtime.Mdb
{
    internal interface IDataCacheHandler
    {
        DataCache<Archive, int> Archives { get; }
        DataCache<AlarmClass, int> AlarmClasses { get; }
        DataCache<ExtAlarmParamTypeInfo, int> ExtAlarmParams { get; }

        NameIdCache<int> Recipes { get; }
        NameIdCache<int> UserGroups { get; }

        ConcurrentDictionary<string, uint> Items { get; }

        DataCacheWithEvents<LogCategory, int> LoggingCategories { get; }
        DataCache<AlarmGroup, uint> AlarmGroupIds { get; }
        AlarmDataCache CustomAlarms { get; }
    }
}
