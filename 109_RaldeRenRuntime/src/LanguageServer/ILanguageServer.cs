using System.Collections.Generic;
using System.Threading.Tasks;
using RaldeRen.Runtime.FormatingText;
using RaldeRen.RemoteService;

namespace RaldeRen.Runtime.LanguageServer
{
	/// <summary>
	/// This interface consists all functions which could be called from a client.
	/// The GetText call is the most used for the user interface.
	/// </summary>
	public interface ILanguageServer
	{
		/// <summary>
		/// This method returns the LocalizedTextObject which contains the origin TextId and the translatet Text.
		/// </summary>
		/// <param name="lcid">The lcid to translate into.</param>
		/// <param name="localizableTexts">An array of text keys (0x(namespace),(textId)).</param>
		/// <returns>An array of localized texts of LocalizedTextObject.</returns>
		Task<RemLocalizedTextObject[]> GetLocalizedTextObjectsAsync(int lcid, string[] localizableTexts);

		/// <summary>
		/// This method gets the text for a text key in the desired language.
		/// </summary>
		/// <param name="lcid">The language of the text.</param>
		/// <param name="textKey">The text key to text in format 0x(namespace)(text id).</param>
		/// <param name="parameterValues">An array of replacements values for formatted texts.</param>
		/// <returns>The desired string.</returns>
		Task<string> GetTextAsync(int lcid, string textKey, IEnumerable<RemParameterValue> parameterValues);

		/// <summary>
		/// This method return a list of parameters for a corresponding text key.
		/// </summary>
		/// <param name="textObjectKey">The text key to parameterize in format 0x(namespace)(text id).</param>
		/// <returns>An array of parameters. The length of the array is the amount of parameters.
		/// Empty, if the textKey hasn't any parameters or no textKey was delivered.</returns>
		RemParameter[] GetParameters(string textObjectKey);

		/// <summary>
		/// This method returns the localized format for a text key
		/// </summary>
		/// <param name="lcid">The language identifier.</param>
		/// <param name="textKeys">The text keys in format 0x(namespace)(text id).</param>
		/// <returns>An array of localized formats.</returns>
		Task<string[]> GetLocalizedFormatsAsync(int lcid, string[] textKeys);

		/// <summary>
		/// This method returns the localized format for a text key
		/// </summary>
		/// <param name="lcid">The language identifier.</param>
		/// <param name="textKey">The text key in format 0x(namespace)(text id).</param>
		/// <returns>The localized format.</returns>
		Task<string> GetLocalizedFormatAsync(int lcid, string textKey);

		/// <summary>
		/// This method allows to overwrite all localized formats at once.
		/// </summary>
		/// <param name="clientId">The clients id.</param>
		/// <param name="formatInfos">An array of <see cref="RemChangedTextFormats"/></param>
		/// <param name="saveSettings">Flag indicating if the changes should be saved to the repository.</param>
		/// <returns>True on successfull operation.</returns>
		Task<bool> ChangeLocalizedFormatsAsync(System.Guid clientId, RaldeRen.RemoteService.RemChangedTextFormats[] formatInfos, bool saveSettings);

		/// <summary>
		/// Reset the overridden localized formats at once.
		/// </summary>
		/// <param name="clientId">The clients id.</param>
		/// <param name="textKeys">The text keys whose formats should be reset.</param>
		/// <param name="lcids">The language identifiers whose formats should be reset.</param>
		/// <param name="saveChanges">Flag indicating if the changes should be saved to the repository.</param>
		/// <returns>True on successfull operation.</returns>
		Task<bool> ResetLocalizedFormatsAsync(System.Guid clientId, string[] textKeys, int[] lcids, bool saveChanges);

		/// <summary>
		/// This method returns the object text key for a corresponding localizable text key.
		/// </summary>
		/// <param name="textKeys">The localizable texts in format 0x(namespace)(textId).</param>
		/// <returns>The object text keys.</returns>
		string[] GetObjectKeysFromLocalizableKeys(string[] textKeys);

        /// <summary>
        /// Converts object text keys back to localizable keys, the reverse of
        /// GetObjectKeysFromLocalizableKeys.
        /// </summary>
        string[] GetLocalizableFromKeysObjectKeys(params string[] textKeys);

		/// <summary>
		/// Returns one localized value per given localizable key for the language lcid.
		/// </summary>
		object[] GetLocalizedValues(int lcid, params string[] localizableKey);

		/// <summary>
		/// Returns the localized text for textKey in lcid, split into segments.
		/// </summary>
		Task<TextSegment[]> GetLocalizedTextFragmentsAsync(int lcid, string textKey);

		/// <summary>
		/// Returns the language definitions for the given LCIDs.
		/// </summary>
		RemLanguageDefinition[] GetLanguageDefinitions(int[] lcids);
		/// <summary>
		/// This method returns the language ids which are supported from the runtime in general (languages of the project).
		/// </summary>
		/// <returns>All supported language ids as int32 array</returns>
		[System.Obsolete("Use GetLanguageInformation.")]
		int[] GetLanguages();

		/// <summary>
		/// Returns the server text identifier for the given localizable key.The text identifier could be used to bind the 
		/// text to a control.
		/// </summary>
		/// <param name="localizableKey">The localizable key for the text.</param>
		/// <returns>The server text identifier.</returns>
		string GetServerTextId(string localizableKey);

		/// <summary>
		/// Returns the localizable text for the given server text identifier. The text identifier could be used to bind the 
		/// text to a control.
		/// </summary>
		/// <param name="textIdKey">The server text identifier for the text.</param>
		/// <returns>The localizable text.</returns>
		string GetLocalizableText(string textIdKey);

		/// <summary>
		/// Gets the language information including the all available project languages
		/// and their LCID indexs as well as the LCID index of the default language.
		/// </summary>
		/// <returns>The language information.</returns>
		RemLanguageInformation GetLanguageInformation();

		/// <summary>
		/// This method gets the localized system format.
		/// </summary>
		/// <param name="localizableKey">The localizable key of the system format.</param>
		/// <returns>The localized system format.</returns>
		string GetLocalizedSystemFormat(string localizableKey);

		/// <summary>
		/// Gets the LCID of the system default language.
		/// </summary>
		int SystemLcid { get; }

		/// <summary>
		/// This method registers a callback function to receive
		/// changed text formats on the client side.
		/// </summary>
		/// <returns>True if the registration succeeded, false otherwise.</returns>
		Task<bool> RegisterTextFormatChangedCallbackHandler(System.Guid clientInfoClientId, System.Action<int[]> textFormatChangedAction);

		/// <summary>
		/// This method unregisters a callback function to receive
		/// changed text formats on the client side.
		/// </summary>
		/// <returns>True if the unregistration succeeded, false otherwise.</returns>
		Task<bool> UnregisterTextFormatChangedCallbackHandler(System.Guid clientInfoClientId);
	}

	/// <summary>
	/// This enum defines a category for TextGroup
	/// </summary>
	public enum TextGroupType
	{
		/// <summary>
		///	Defines the category for global texts.
		/// </summary>
		Application = 0,

		/// <summary>
		/// Defines the category for alarms.
		/// </summary>
		Alarm = -1,

		/// <summary>
		/// Defines the category for archive.
		/// </summary>
		Archiv = -2,

		/// <summary>
		/// Defines the category for archive entries.
		/// </summary>	
		Item = -3,

		/// <summary>
		/// Defines the category for user texts.
		/// </summary>	
		User = -4,

		/// <summary>
		/// Defines the category for log categories/events.
		/// </summary>	
		Logging = -5,

		/// <summary>
		/// Contains the date format.
		/// </summary>
		DateFormat = -113,

		/// <summary>
		/// Contains the time format.
		/// </summary>
		TimeFormat = -114
	}

	/// <summary>
	/// This enum defines different transfer types of custom data.
	/// </summary>
	public enum TransferCustomParameterDataType
	{
		/// <summary>
		/// Integer value.
		/// </summary>
		Int32 = 0,

		/// <summary>
		/// Floating point value.
		/// </summary>
		Double = 1,

		/// <summary>
		/// Text value.
		/// </summary>
		Text = 2,

		/// <summary>
		/// File value.
		/// </summary>
		File = 3,

		/// <summary>
		/// Image value.
		/// </summary>
		Image = 4,
	}
}
