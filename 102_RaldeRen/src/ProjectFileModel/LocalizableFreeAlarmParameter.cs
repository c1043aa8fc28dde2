/*
 * Free alarm parameter with per-language values. LocalizedValues maps an LCID to a value and
 * starts empty rather than null, and DefaultLcid stores a language identifier.
 */
using System.Collections.Generic;
using RaldeRen.RemoteService;

namespace RaldeRen.ProjectFileModel
{
    public class LocalizableFreeAlarmParameter
    {
        public string ParameterName { get; set; }

        public RemExtAlarmParamType DataType { get; set; }

        public Dictionary<int, object> LocalizedValues { get; set; } = new Dictionary<int, object>();


        public int DefaultLcid { get; set; }
    }


}
