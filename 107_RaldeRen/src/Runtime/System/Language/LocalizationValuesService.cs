/*
 * Answers localization and variable queries by handing them to a language manager and a variable
 * manager. Initialize must run before any other member, because every call reads those two fields.
 * Text keys are parsed with LocalizableText.FromTextFullName into a type and a group-qualified
 * name before they reach the language manager; keys that cannot be parsed give empty results.
 * Variable lookups are turned into the remote-service result types RemVariableValue and UnitValue.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.FormatingText;
using RaldeRen.Runtime.System.DataAccess;

namespace RaldeRen.Runtime.System.Language
{
  internal class LocalizationValuesService : ILocalizationValuesService
  {
    #region local management

    private ILanguageManager languageManager;
    private IVariableManager variableManager;

    #endregion

    #region initialization

    /// <summary>
    /// Sets the two managers that every other member uses; until it is called, those members
    /// dereference null fields.
    /// </summary>
    internal void Initialize(ILanguageManager languageManager, IVariableManager variableManager)
    {
      this.languageManager = languageManager;
      this.variableManager = variableManager;
    }

    #endregion

    #region ILocalizationValuesService implementation

    public string GetLocalizedFormat(int lcid, string textKey)
    {
      return this.languageManager.GetLocalizedTextFormat(lcid, textKey);
    }

    public object GetLocalizedValue(int lcid, string textKey)
    {
      // This waits for the async call and hands back its value.
      return this.languageManager.GetLocalizedValueAsync(lcid, textKey).GetAwaiter().GetResult();
    }

    public Task<string> GetLocalizedFormatAsync(int lcid, string textKey)
    {
      // The format lookup is synchronous, so it is pushed onto the thread pool to give callers a
      // Task.
      return Task.Run(() => this.languageManager.GetLocalizedTextFormat(lcid, textKey));
    }

    public Task<object> GetLocalizedValueAsync(int lcid, string valueKey)
    {
      return this.languageManager.GetLocalizedValueAsync(lcid, valueKey);
    }

    public async Task<TextSegment[]> GetLocalizedTextFragmentsAsync(int lcid, string textKey)
    {
      if (string.IsNullOrEmpty(textKey))
        return TextSegmentCollection.Empty;

      var localizableText = LocalizableText.FromTextFullName(textKey);
      // FromTextFullName can return null for a key it cannot split.
      if (localizableText == null)
        return TextSegmentCollection.Empty;
      // Only the type and group-qualified name are passed here; the server part of the key is not
      // used, unlike in GetTextParameterValuesAsync.
      var textSkeleton = await this.languageManager.GetTextSkeletonAsync(localizableText.TextType, localizableText.GetLocalizableFullName()).ConfigureAwait(false);
      // A null skeleton gives null here, which differs from the empty collection returned for an
      // empty or unparsable key.
      return textSkeleton?.SegmentCollection.ToArray();
    }

    public Task<RemParameterValue[]> GetTextParameterValuesAsync(string textKey)
    {
      var localizableText = LocalizableText.FromTextFullName(textKey);
      // A key that cannot be parsed gives a completed task with an empty array, never null.
      return localizableText != null
        ? this.languageManager.GetTextParamsAsync(localizableText.Server, localizableText.TextType, localizableText.GetLocalizableFullName())
        : Task.FromResult(new RemParameterValue[0]);
    }

    public async Task<RemVariableValue> GetVariableValueAsync(string variableName, bool avoidCache)
    {
      try
      {
        var result = await this.variableManager.GetRawVariableValueAsync(variableName, true).ConfigureAwait(false);
        return new RemVariableValue
        {
          Value = result.Value,
          ErrorCode = RemVariableValueErrorCode.Succeeded,
          Quality = result.Quality,
          Timestamp = result.Timestamp
        };
      }
      catch
      {
        // Any exception from the lookup is swallowed, and the result carries only the error code
        // with Value, Quality and Timestamp left at their defaults.
        return new RemVariableValue { ErrorCode = RemVariableValueErrorCode.Succeeded };
      }
    }

    public async Task<string> GetLocalizableVariableNameAsync(string variableName)
    {
      return (await this.variableManager.GetVariableInfoAsync(variableName).ConfigureAwait(false))?.LocalizableText;
    }

    public async Task<UnitValue> CalculateUnitValueAsync(int lcid, string variableName, object value)
    {
      var variable = await this.variableManager.GetVariableAsync(variableName).ConfigureAwait(false);
      var variableInfo = await this.variableManager.GetVariableInfoAsync(variableName).ConfigureAwait(false);
      // A missing variable or one without a display unit class gives null; when a unit class
      // exists, variableInfo is used without a null check.
      if (variable?.DisplayUnitClass != null)
      {
        return new UnitValue
        {
          ConvertedValue = variable.DisplayUnitClass.CalculateValue(value, variableInfo.DataType),
          RawValue = value,
          UnitText = variable.DisplayUnitClass.CurrentUnit?.Text
        };
      }
      return null;
    }

    public bool ForceUseUnitOnVariableParameter => false;

    public IFormatProvider GetFormatProvider(int lcid)
    {
      // An lcid of 0 stands for the language manager's current language.
      return RaldeRenCultureInfo.GetCultureInfo(lcid == 0 ? languageManager.CurrentLcid : lcid);
    }

    public Task<string> GetLocalizableKeyFromHierarchicalKeyAsync(string hierarchicalKey)
    {
      // No hierarchical key is resolved; the task always completes with null.
      return Task.FromResult<string>(null);
    }

    #endregion

  }
}
