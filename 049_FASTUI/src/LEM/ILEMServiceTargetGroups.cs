using System.Collections.Generic;
using System.Threading.Tasks;

namespace FAST.UI.LEM;

/// <summary>
/// Contract for publishing which audience groups may see each logbook entry. The two dictionaries
/// are keyed differently, one by entry and event id and the other by data origin.
/// </summary>
public interface ILEMServiceTargetGroups
{
    /// <summary>
    ///     Writes target-group-JSONs to the S3 variable 'lanrovelLogbookTargetGroups'.
    /// </summary>
    /// <param name="logbookTargetGroupsDictionary">Dictionary of logbookEntryId-eventId from .dll as key and target-group-name-JSON serialized as value.</param>
    /// <param name="lanrovelTargetGroupMappingDictionary">Dictionary of LanrovelErrorShareableDataOrigin as key and TargetGroupId from Lanrovel-Mapping-XML as value.</param>
    /// <returns>'true', if successful, otherwise 'false'.</returns>
    Task<bool> WriteLEMTargetGroupVariablesAsync(Dictionary<string, string> logbookTargetGroupsDictionary, Dictionary<string, int> lanrovelTargetGroupMappingDictionary);
}
