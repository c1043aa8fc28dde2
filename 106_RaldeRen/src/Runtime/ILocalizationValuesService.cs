/*
 * Lookups that parameter values need while resolving texts: localized formats, values and text
 * fragments per lcid and text key, a text's parameter values, variable values and names, unit
 * conversion, a format provider per lcid and key mapping from hierarchical keys.
 * IRemParameterValue implementations receive it in their initialize, set, update and recalculate
 * calls.
 */
using System.Threading.Tasks;
using RaldeRen.Runtime.FormatingText;
using RaldeRen.RemoteService;

namespace RaldeRen.Runtime
{
  public interface ILocalizationValuesService
  {
    Task<string> GetLocalizedFormatAsync(int lcid, string textKey);
    Task<object> GetLocalizedValueAsync(int lcid, string textKey);
    Task<TextSegment[]> GetLocalizedTextFragmentsAsync(int lcid, string textKey);
    Task<RemParameterValue[]> GetTextParameterValuesAsync(string textKey);
    Task<RemVariableValue> GetVariableValueAsync(string variableName, bool avoidCache);
    Task<string> GetLocalizableVariableNameAsync(string variableName);
    Task<UnitValue> CalculateUnitValueAsync(int lcid, string variableName, object value);
    bool ForceUseUnitOnVariableParameter { get; }
    System.IFormatProvider GetFormatProvider(int lcid);
    Task<string> GetLocalizableKeyFromHierarchicalKeyAsync(string hierarchicalKey);
  }
}
