using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RaldeRen.Diagnostics;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.System;

namespace RaldeRen.Runtime.System.Language
{
  /// <summary>
  /// Client language and localized texts, including texts resolved from the server.
  /// </summary>
  public interface ILanguageManager : ISystemManager
  {
    int CurrentLcid { get; }

    event EventHandler<LanguageChangedEventArgs> LcidChanging;
    event EventHandler<LanguageChangedEventArgs> LcidChanged;

    /// <summary>
    /// Change the client language.
    /// </summary>
    /// <param name="lcid"></param>
    /// <returns></returns>
    Task<bool> ChangeLanguageAsync(int lcid);

    /// <summary>
    /// Returns the format string in the current language.
    /// </summary>
    string GetLocalizedTextFormat(string localizableTextKey);
    /// <summary>
    /// Returns the format string for the given LCID instead of the current language.
    /// </summary>
    string GetLocalizedTextFormat(int lcid, string localizableTextKey);

    /// <summary>
    /// The text type picks the category, so the key carries no prefix.
    /// </summary>
    Task<string> GetTextAsync(TextType textType,
                              string localizableTextKey);

    Task<string> GetTextAsync(TextType textType,
                              string localizableTextKey,
                              IEnumerable<RemParameterValue> textParams);

    /// <summary>
    /// Retrieves a text with a full qualified key incl. the e.g. the namespace and ID of the client application. The respective category is determined from the name.
    /// Depending on the local server notation and the specified prefixes (S_, SA_), the text of server system texts SS__ and server application texts SA__ are respectively retrieved from the local server.
    /// Is the local server is the alias notation, the prefixes are removed and the remaining key is checked to be valid for a local server text.
    /// A client system text is prefixed with C_.
    /// A client application text does not need a prefix.
    /// </summary>
    /// <param name="localizableTextKey">The full qualified key of the text to access.</param>
    /// <returns>The text.</returns>
    Task<string> GetTextAsync(string localizableTextKey);

    /// <summary>
    /// Retrieves a text with a full qualified key incl. the namespace / ID. The respective category is determined from the name.
    /// </summary>
    /// <see cref="GetTextAsync(string)"/>
    /// <param name="localizableTextKey">The full qualified key of the text to access.</param>
    /// <param name="textParams">An array of parameters to replace in the text.</param>
    /// <returns>The text.</returns>
    Task<string> GetTextAsync(string localizableTextKey, IEnumerable<RemParameterValue> textParams);

    /// <summary>
    /// Results come back in the same order as the keys.
    /// </summary>
    Task<string[]> GetTextsAsync(TextType textType, IEnumerable<string> localizableTextKeys);

    /// <summary>
    /// The parameter list at each index belongs to the key at the same index.
    /// </summary>
    Task<string[]> GetTextsAsync(TextType textType, IEnumerable<string> localizableTextKeys,
                                 IEnumerable<IEnumerable<RemParameterValue>> textParams);

    /// <summary>
    /// Retrieves texts with full qualified key incl. the namespace / ID. The respective category is determined from the name.
    /// </summary>
    /// <see cref="GetTextAsync(string)"/>
    /// <param name="localizableTextKey">The full qualified keys of the text to access.</param>
    /// <param name="textParams">An array of parameters to replace in the text.</param>
    /// <returns>The texts.</returns>
    Task<string[]> GetTextsAsync(IEnumerable<string> localizableTextKey, IEnumerable<IEnumerable<RemParameterValue>> textParams);

    Task<ILocalizedText> GetLocalizedTextAsync(string textKey);

    /// <summary>
    /// Do not use this method for single texts! In this case use TextManager.getText(...).
    /// This method allows to get multiple texts at once to have better performance.
    /// ATTENTION:
    /// The retrieved TextObjects contain data arrays which may contain a different number of items depending
    /// on the text format! Do not use these data arrays anywhere, only for client side text manipulation!
    /// (See method ITextObject.setDataArray() for further information)
    /// </summary>
    /// <param name="textKeys"> The TextKeys determining the texts to access </param>
    /// <returns> The texts </returns>
    Task<ILocalizedText[]> GetLocalizedTextsAsync(string[] textKeys);

    Task<ILocalizedText> GetLocalizedTextAsync(string textGroup, string textName);

    Task<ILocalizedText> GetLocalizedTextAsync(TextType textType, string fullQualifiedText);

    /// <summary>
    /// This method allows to get text objects
    /// </summary>
    /// <param name="textType">The text type if the underlying text</param>
    /// <param name="textGroup">The text group</param>
    /// <param name="textName">The name of the text</param>
    /// <returns>The Text</returns>
    Task<ILocalizedText> GetLocalizedTextAsync(TextType textType, string textGroup, string textName);

    /// <summary>
    /// Retrieves a text with a full qualified key incl. the e.g. the namespace and ID of the client application.
    /// The respective category is determined from the name.
    /// Depending on the local server notation and the specified prefixes (S_, SA_), the text of server system texts SS__ and
    /// server application texts SA__ are respectively retrieved from the local server.
    /// Is the local server is the alias notation, the prefixes are removed and the remaining key is checked to be valid
    /// for a local server text.
    /// A client system text is prefixed with C_.
    /// A client application text does not need a prefix.
    /// This function throws no exceptions!
    /// </summary>
    Task<RemLocalizedTextObject> GetLocalizedTextObjectAsync(string localizableTextKey);

    // method is primarly used for calling a server function from scripting, the parameter 'lcid' is only taken into account for CUnicode notation
    Task<object> GetLocalizedValueAsync(int lcid, string localizableTextKey);

    /// <summary>
    /// Parses the text's format into a skeleton and its parameters; Validation holds the result.
    /// </summary>
    Task<ITextSkeleton> GetTextSkeletonAsync(TextType textType, string fullTextKey);
    /// <summary>
    /// Parameters are read from the named server.
    /// </summary>
    Task<RemParameterValue[]> GetTextParamsAsync(string serverName, TextType textType, string textKey);

    /// <summary>
    /// Splits a qualified key into server, type, group and name; textType is passed in and may be
    /// changed from the key's prefix. Returns false when the key cannot be split.
    /// </summary>
    bool SplitLocalizableText(string fullQualifiedText,
                                     out string serverName,
                                     ref TextType textType,
                                     out string textGroup,
                                     out string textName);

    /// <summary>
    /// LCIDs of the languages the project defines.
    /// </summary>
    Task<int[]> GetLanguagesAsync();
    Task<RemLanguageDefinition[]> GetLanguageDefinitionsAsync(int[] lcid);

    /// <summary>
    /// Changes text formats at runtime; TextFormatsChanged is raised afterwards.
    /// </summary>
    Task<bool> ChangeTextFormatsAsync(RemChangedTextFormats[] changedTextFormats);
    /// <summary>
    /// Restores the default formats for the listed keys and languages.
    /// </summary>
    Task<bool> ResetTextFormatsAsync(string[] textKeys, int[] lcids);
    event EventHandler<EventArgs> TextFormatsChanged;
  }
}
