/*
 * Per-alarm outcome codes, keyed by id alone or by id plus full name through the
 * AlarmWitNameResult subclass, with AlarmResults holding an array of them. The static Create
 * overloads turn tuples into these objects so results can be built from LINQ projections.
 */
using System.Collections.Generic;
using System.Linq;

namespace RaldeRen.ProjectServerExtension.Alarm
{
    public class AlarmResult
    {
        public AlarmResult(uint alarmId, AlarmServerExtensionResults result)
        {
            AlarmId = alarmId;
            Result = result;
        }

        public uint AlarmId { get; }
        /// <summary>
        /// Settable, unlike AlarmId, so an outcome can be updated after the result object exists.
        /// </summary>
        public AlarmServerExtensionResults Result { get; set; }

        public static AlarmResult Create((uint alarmId, AlarmServerExtensionResults result) a)
        {
            return new AlarmResult(a.alarmId, a.result);
        }

        /// <summary>
        /// Returns the AlarmWitNameResult subclass typed as AlarmResult, so callers must test the
        /// runtime type to read AlarmFullName.
        /// </summary>
        public static AlarmResult Create((string alarmFullname, uint alarmId, AlarmServerExtensionResults result) awn)
        {
            return new AlarmWitNameResult(awn.alarmFullname, awn.alarmId, awn.result);
        }
    }

    public class AlarmWitNameResult : AlarmResult
    {
        public AlarmWitNameResult(string alarmFullName, uint alarmId, AlarmServerExtensionResults result) : base(alarmId, result)
        {
            AlarmFullName = alarmFullName;
        }

        public string AlarmFullName { get; }
    }

    public class AlarmResults
    {
        public AlarmResults(IEnumerable<AlarmResult> alarmResults)
        {
            Results = alarmResults as AlarmResult[] ?? alarmResults.ToArray();
        }

        public AlarmResult[] Results { get; }

        public static AlarmResults Create(IEnumerable<(uint alarmId, AlarmServerExtensionResults result)> awns)
        {
            // The tuple shape picks the AlarmResult.Create overload: (id, result) pairs give plain
            // AlarmResult items, while the named overload below gives AlarmWitNameResult items.
            // The lazy Select runs in the constructor's ToArray.
            return new AlarmResults(awns.Select(AlarmResult.Create));
        }

        public static AlarmResults Create(IEnumerable<(string alarmFullname, uint alarmId, AlarmServerExtensionResults result)> awns)
        {
            return new AlarmResults(awns.Select(AlarmResult.Create));
        }
    }
}
