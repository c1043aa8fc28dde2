/*
 * Wraps one remote historical log record and adds display values localized for the client's
 * current language. Instances come only from CreateAsync, which builds the object and then runs
 * LanguageChangedAsync once, so the localized category, event and text values are filled before
 * the caller gets it. LanguageChangedAsync builds the formattable parameter collection on its
 * first run and reuses it on later runs, refreshing it for the current LCID. The parameter-based
 * properties read from that collection and return an empty string or zero while it is null.
 */
using System;
using System.Threading.Tasks;
using RaldeRen.Runtime.FormatingText;
using RaldeRen.Runtime.Language;
using RaldeRen.Runtime.Parameter;
using RaldeRen.Runtime.System.Helper;
using RaldeRen.Runtime.System.Language;
using RaldeRen.RemoteService;
namespace RaldeRen.Runtime.System.Logging
{
	public class HistoricalLoggingEntry
	{
		private readonly RemHistoricalLoggingEntry remHistoricalLoggingEntry;

		private readonly IServerRuntimeClient client;

		private FormattableParameterValueCollection parameterValues;

		/// <summary>
		/// The address is built from Server and the category full name; LoggingManager creates
		/// entries with an empty server name.
		/// </summary>
		public string CategoryName => ServerTools.BuildAddress(Server, remHistoricalLoggingEntry.CategoryFullName);

		public string EventName => remHistoricalLoggingEntry.Name;

		public string FileName => remHistoricalLoggingEntry.Storage.Name;

		/// <summary>
		/// Joins the category address and the event name with a dot, so the event name is always
		/// the last segment.
		/// </summary>
		public string FullName => CategoryName + "." + EventName;

		public bool HasNotes => remHistoricalLoggingEntry.HasNotes;

		public int ID => remHistoricalLoggingEntry.HistoricalID;

		public string LocalizableCategoryName => remHistoricalLoggingEntry.LocalizableParentName;

		public string LocalizedCategoryName
		{
			get;
			private set;
		}

		public string LocalizableEventName => remHistoricalLoggingEntry.LocalizableName;

		public string LocalizedEventName
		{
			get;
			private set;
		}

		public string LocalizableParam1 => parameterValues?.GetParam1Source() ?? string.Empty;

		/// <summary>
		/// Param1 and Param2 only forward to Parameter1 and Parameter2.
		/// </summary>
		public string Param1 => Parameter1;

		public int Param2 => Parameter2;

		public string LocalizableText => remHistoricalLoggingEntry.LocalizableText;

		public string LocalizedText
		{
			get;
			// Unlike the other localized values this has a public setter, but every run of
			// LanguageChangedAsync assigns it again.
			set;
		}

		public string Machine => remHistoricalLoggingEntry.Machine;

		public string Server
		{
			get;
			private set;
		}

		public DateTime TimeStamp => remHistoricalLoggingEntry.Timestamp;

		public string User => remHistoricalLoggingEntry.User;

		public string Parameter1 => parameterValues?.GetParam1Value() ?? string.Empty;

		public int Parameter2 => parameterValues?.GetParam2Value() ?? 0;

		private HistoricalLoggingEntry(string serverName, RemHistoricalLoggingEntry remHistoricalLoggingEntry, IServerRuntimeClient client)
		{
			this.remHistoricalLoggingEntry = remHistoricalLoggingEntry;
			Server = serverName;
			this.client = client;
		}

		public static async Task<HistoricalLoggingEntry> CreateAsync(string serverName, RemHistoricalLoggingEntry remHistoricalLoggingEntry, IServerRuntimeClient client)
		{
			HistoricalLoggingEntry instance = new HistoricalLoggingEntry(serverName, remHistoricalLoggingEntry, client);
			// Awaited before returning so the localized properties hold values instead of null
			// when the caller first reads them.
			await instance.LanguageChangedAsync(client).ConfigureAwait(continueOnCapturedContext: false);
			return instance;
		}

		internal async Task LanguageChangedAsync(IServerRuntimeClient client)
		{
			ILanguageManager lm = this.client.LanguageManager;
			// The collection is built only on the first run; later runs only refresh its language
			// further down.
			if (parameterValues == null)
			{
				LocalizationValuesService localizationValuesService = new LocalizationValuesService();
				localizationValuesService.Initialize(this.client.LanguageManager, this.client.VariableManager);
				parameterValues = await FormattableParameterValueCollection.CreateAsync(remHistoricalLoggingEntry?.StoredParameterValues, localizationValuesService, lm.CurrentLcid).ConfigureAwait(continueOnCapturedContext: false);
			}
			// Falls back to an empty string when there is no language manager or no localizable
			// name.
			LocalizedCategoryName = ((lm == null || string.IsNullOrEmpty(remHistoricalLoggingEntry?.LocalizableParentName)) ? string.Empty : (await lm.GetTextAsync(remHistoricalLoggingEntry.LocalizableParentName).ConfigureAwait(continueOnCapturedContext: false)));
			LocalizedEventName = ((lm == null || string.IsNullOrEmpty(remHistoricalLoggingEntry?.LocalizableName)) ? string.Empty : (await lm.GetTextAsync(remHistoricalLoggingEntry.LocalizableName).ConfigureAwait(continueOnCapturedContext: false)));
			if (parameterValues != null)
			{
				await parameterValues.LanguageChangedAsync(lm.CurrentLcid, null).ConfigureAwait(continueOnCapturedContext: false);
				// A TEXT parameter takes precedence: its formatted value becomes LocalizedText,
				// and both the stored-text and lookup branches are skipped.
				if (parameterValues.TryGetParameter(ParameterConstants.TEXT, out IFormattableParameterValue textValue))
				{
					LocalizationValuesService localizationValuesService2 = new LocalizationValuesService();
					localizationValuesService2.Initialize(client.LanguageManager, client.VariableManager);
					ILocalizationValuesService localizationValuesService3 = localizationValuesService2;
					LocalizedText = textValue.ToString(null, localizationValuesService3.GetFormatProvider(client.LanguageManager.CurrentLcid));
					return;
				}
			}
			ILocalizedEntryTexts storedTexts = remHistoricalLoggingEntry?.StoredTexts;
			// Stored text is reused when its LCID matches the current one, or when the entry has
			// no LocalizableText and the stored LCID is 0. For example, stored 1031 with current
			// 1031 reuses it, while stored 1031 with current 1033 and a non-empty LocalizableText
			// falls through to the lookup below.
			if (!string.IsNullOrEmpty(storedTexts?.LocalizedText) && (storedTexts.Lcid == lm.CurrentLcid || (string.IsNullOrEmpty(remHistoricalLoggingEntry.LocalizableText) && storedTexts.Lcid == 0)))
			{
				LocalizedText = storedTexts.LocalizedText;
				return;
			}
			// The lookup also receives the stored parameter values, so that placeholders in the
			// text can be resolved.
			LocalizedText = ((lm == null || string.IsNullOrEmpty(remHistoricalLoggingEntry?.LocalizableText)) ? string.Empty : (await lm.GetTextAsync(remHistoricalLoggingEntry.LocalizableText, remHistoricalLoggingEntry.StoredParameterValues).ConfigureAwait(continueOnCapturedContext: false)));
		}
	}
}
