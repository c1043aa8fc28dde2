/*
 * Asynchronous language services a runtime adapter offers per client: language definitions and
 * information, localized formats, values and text objects for one lcid, parameter and object-key
 * lookups from text keys, and changing or resetting text formats with a callback for format
 * changes.
 */
using System;
using System.Threading.Tasks;
using RaldeRen.RemoteService;
using RaldeRen.RuntimeManagement;

namespace RaldeRen.Runtime
{
	public interface ILanguageAdapter
	{
    /// <summary>
    /// lcid is an array, so definitions for several languages come back from one call.
    /// </summary>
    Task<RemLanguageDefinition[]> GetLanguageDefinitionsAsync(RemClientInformation clientInfo, int[] lcid);

    Task<RemLanguageInformation> GetLanguageInformationAsync(RemClientInformation clientInfo);

    Task<bool> ChangeTextFormatsAsync(RemClientInformation clientInfo, RemChangedTextFormats[] changedTextFormats, bool bSaveSettings);

    /// <summary>
    /// Reset takes text keys and lcids as separate arrays; saveChanges chooses whether the reset is
    /// persisted.
    /// </summary>
    Task<bool> ResetTextFormatsAsync(RemClientInformation clientInfo, string[] textKeys, int[] lcids, bool saveChanges);

    /// <summary>
    /// The callback receives an int array on each change; registering and unregistering both report
    /// success as a bool.
    /// </summary>
    Task<bool> RegisterTextFormatsChangedHandler(RemClientInformation clientInfo, Action<int[]> textFormatsChangedAction);

    Task<bool> UnregisterTextFormatsChangedHandler(RemClientInformation clientInfo);

    Task<string[]> GetLocalizedTextFormatsAsync(RemClientInformation clientInfo, int lcid, string[] localizableKeys);

    Task<object[]> GetLocalizedValuesAsync(RemClientInformation clientInfo, int lcid, string[] localizableKeys);

    Task<RemParameter[]> GetParameterFromTextKeyAsync(RemClientInformation clientInfo, string textKey);

    Task<string[]> GetObjectKeysFromLocalizableTextsAsync(RemClientInformation clientInfo, string[] textKeys);

    Task<RemLocalizedTextObject[]> GetLocalizedTextObjectsAsync(RemClientInformation clientInfo, int lcid, string[] localizableTextKeys);
  }
}
