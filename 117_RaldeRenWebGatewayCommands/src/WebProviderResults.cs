/*
 * Collects fixed result texts for web provider operations: a general success and a general error,
 * plus specific failures for items, alarm classes, groups, states and lists, historical alarms,
 * archives, trends, time formats, local identifiers and rebuilds.
 */
namespace RaldeRen.WebGateway.Commands
{
    /// <summary>
    /// Because these are const fields, their values are copied into each referencing assembly at
    /// compile time, so changing a text means recompiling those assemblies as well.
    /// </summary>
    public static class WebProviderResults
    {
        public const string Ok = "Ok";
        public const string Error = "Error";
        public const string ItemUnknown = "Item unknown";
        public const string ItemNotAttached = "Item not attached";
        public const string ItemAlreadyAttached = "Item already attached";
        public const string AlarmClassNotDefined = "Alarmclass not defined";
        public const string AlarmGroupNotDefined = "Alarmgroup not defined";
        public const string AlarmStateNotDefined = "Alarmstate not defined";
        public const string AlarmListAlreadyDefined = "Alarmlist already defined";
        public const string HistoricalAlarmError = "Error requesting historical alarms";
        public const string ArchiveRequestError = "Error requesting archive";
        public const string TrendRequestError = "Error requesting trend";
        public const string TrendNotInArchive = "Trend not in archive";
        public const string TrendNotInitialized = "Trend not initialized";
        public const string TimeFormatError = "Error time format";
        public const string LocalIdentifierNotDefined = "local Identifier not defined";
        public const string MissingInternalRebuild = "Missing internal rebuild";
    }
}
