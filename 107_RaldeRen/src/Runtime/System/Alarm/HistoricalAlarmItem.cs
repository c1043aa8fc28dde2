using System;
using System.Security;
using System.Threading.Tasks;
using RaldeRen.Communication;
using RaldeRen.Communication.NetCommand;
using RaldeRen.Runtime.System.Alarm;
using RaldeRen.Runtime.System.Language;
using RaldeRen.Runtime.System.VariableValues;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.FormatingText;
using RaldeRen.Runtime.Parameter;
using RaldeRen.Runtime.Shared;

namespace RaldeRen.Runtime.System.Alarm
{
	/// <summary> 
	/// Represents a value that has been recorded by using the storing function of an alarm class or an alarm group.
	/// <para/>Note: HistoricalAlarm replaces StoredAlarm. As such the functionality is extended, former functionality using HistoricalLogging (file system archive logging) is no longer supported. 
	/// </summary>
	public class HistoricalAlarmItem
	{
		private IServerRuntimeClient client;

		/// <summary> Gets the name of the archive file in which this element was recorded. </summary>
		public string FileName => this.GetStoredOrDefault(sta => sta.Storage.Name);
		/// <summary> Gets an integer value that uniquely identifies the recorded element. </summary>
		public int HistoricalID => this.GetStoredOrDefault(sta => sta.HistoricalID);
		/// <summary>
		/// Set only by the constructor. Every stored-value property reads through it.
		/// </summary>
		internal RemStoredAlarm StoredAlarm { get; private set; }
		internal FormattableParameterValueCollection StoredAlarmParameterValues { get; private set; }

		/// <summary>
		/// The constructor is private, so CreateAsync is the only way to get an instance, and it
		/// resolves texts and parameters before returning. Server is always empty for instances
		/// made there.
		/// </summary>
		private HistoricalAlarmItem(string server, RemStoredAlarm storedAlarm, IServerRuntimeClient client)
		{
			this.Server = server;
			this.StoredAlarm = storedAlarm;
			this.client = client;
		}

		/// <summary> Creates new instance of <see cref="HistoricalAlarmItem"/>. </summary>
		public static async Task<HistoricalAlarmItem> CreateAsync(RemStoredAlarm storedAlarm, IServerRuntimeClient client)
		{
            HistoricalAlarmItem instance = new HistoricalAlarmItem("", storedAlarm, client);
			await instance.LanguageChangedAsync().ConfigureAwait(false);
            return instance;
		}

		/// <summary> Gets the the name the recorded element. </summary>
		public string Name => this.GetStoredOrDefault(sta => sta.Name);
		/// <summary> Gets the name the server that offers this element. </summary>
		public string Server { get; private set; }
		/// <summary> Gets the text which represents the content of this element. </summary>
		public string Text { get; private set; }
		/// <summary> Gets (but does not set) the text format for servers and/or clients. </summary>
		public string LocalizableText => this.StoredAlarmParameterValues?.GetTextParameterSource() ?? this.StoredAlarm?.LocalizableText ?? string.Empty;

		/// <summary> Gets the state of the instance defined by the combination of the active and the cleared state. </summary>
		public AlarmState AlarmState => this.GetStoredOrDefault(sta => sta.State).ToAlarmState();
		/// <summary> Gets alarmState specific info from the <see cref="AlarmClass"/>. </summary>
		public AlarmStateInfo StateInfo => this.Class?.GetStateInfo(this.AlarmState) ?? new AlarmStateInfo();

		/// <summary> Gets the time when tis instance was initially activated. </summary>
		public DateTime ActivationTime => this.GetStoredOrDefault(sta => sta.ActivationTime);
        /// <summary> Gets the time when tis instance was deactivated. </summary>
        public DateTime DeactivationTime => this.GetStoredOrDefault(sta => sta.DeactivationTime ?? default(DateTime));
        /// <summary> Gets the time when tis instance was acknoledged. </summary>
        public DateTime AcknowledgeTime => this.GetStoredOrDefault(sta => sta.AcknowledgeTime ?? default(DateTime));
        /// <summary> Gets the count of the alarms that where initiated by the specified parameters. </summary>
        public int ActivationCounter => this.GetStoredOrDefault(sta => sta.ActivationCounter);
		/// <summary> Gets the defined priority of this element. </summary>
		public int Priority => this.GetStoredOrDefault(sta => sta.Priority);

		/// <summary> Gets the value of the first parameter. The type is defined on the client by the <see cref="AlarmClass"/>. </summary>
		public string Parameter1 => this.StoredAlarmParameterValues?.GetParam1Value() ?? String.Empty;
		/// <summary> Gets the value of the second parameter. The type is defined on the client by the <see cref="AlarmClass"/>. </summary>
		public int Parameter2 => this.StoredAlarmParameterValues?.GetParam2Value() ?? 0;
		/// <summary> Gets (but does not set) the first parameter used in formatting. Typically used for the display. </summary>
		public string LocalizableParam1 => this.StoredAlarmParameterValues?.GetParam1Source() ?? String.Empty;

		/// <summary> Gets the user-name of the client, that triggered this element. </summary>
		public string User => this.GetStoredOrDefault(sta => sta.User);
		/// <summary> Gets the machine-name of the client, that triggered this element. </summary>
		public string Machine => this.GetStoredOrDefault(sta => sta.Machine);

		/// <summary> Gets or sets an object for storing additional context information. </summary>
		public object Tag { get; set; }
		/// <summary> Gets the alarm class instance to which this element belongs. </summary>
		public AlarmClass Class { get; internal set; }
		/// <summary> Gets the alarm group instance to which this element belongs at the time it was activated. </summary>
		public AlarmGroup Group { get; internal set; }

		/// <summary> Determines whether this instance and another specified <see cref="HistoricalAlarmItem"/> object have the same value. </summary>
		/// <param name="obj">An <see cref="HistoricalAlarmItem"/> instance or <see langword="null"/> to compare with this instance.</param>
		public override bool Equals(object obj)
		{
			// Compares the XOR of the HistoricalID and FileName hashes, the same value GetHashCode
			// returns. FileName comes from the storage name.
			return (obj is HistoricalAlarmItem ? (this.HistoricalID.GetHashCode() ^ this.FileName.GetHashCode()) == (((HistoricalAlarmItem)obj).HistoricalID.GetHashCode() ^ ((HistoricalAlarmItem)obj).FileName.GetHashCode()) : base.Equals(obj));
		}

		/// <summary> Provides a hash code value for this object. </summary>
		public override int GetHashCode()
		{
			return this.HistoricalID.GetHashCode() ^ this.FileName.GetHashCode();
		}

		/// <summary> Gets a value that indicates whether notes are available for this recorded element. </summary>
		public bool HasNotes => this.StoredAlarm != null && this.StoredAlarm.HasNotes;

		/// <summary>
		/// Refreshes Text and the parameter values for the current language, and does nothing when
		/// StoredAlarm is null. The first call creates the parameter collection; later calls
		/// re-localize it.
		/// </summary>
		internal async Task LanguageChangedAsync()
		{
			if (this.StoredAlarm != null)
			{
				if (this.LocalizableText == null && this.StoredAlarm.StoredAlarmTexts != null)
				{
					if (this.StoredAlarm.StoredAlarmTexts.Lcid == 0)
						this.Text = this.StoredAlarm.StoredAlarmTexts.LocalizedText;
				}
				if (this.StoredAlarmParameterValues == null)
				{
					var lvService = new Language.LocalizationValuesService();
					lvService.Initialize(this.client.LanguageManager, this.client.VariableManager);
					this.StoredAlarmParameterValues = await FormattableParameterValueCollection.CreateAsync(
						this.StoredAlarm.StoredParameterValues, lvService, this.client.LanguageManager.CurrentLcid).ConfigureAwait(false);
				} else
				{
					await this.StoredAlarmParameterValues.LanguageChangedAsync(client.LanguageManager.CurrentLcid).ConfigureAwait(false);
				}
				
				// A TEXT parameter overrides every other text source and ends the method.
				if (this.StoredAlarmParameterValues.TryGetParameter(ParameterConstants.TEXT, out var textParameterValue))
				{
					this.Text = textParameterValue.ToString();
					return;
				}
				
				var langId = this.client.LanguageManager.CurrentLcid;

				// The stored text is taken when its Lcid matches the current language, but the
				// formatted skeleton below then replaces it.
				if (this.StoredAlarm.StoredAlarmTexts != null)
				{
					if (this.StoredAlarm.StoredAlarmTexts.Lcid == langId)
						this.Text = this.StoredAlarm.StoredAlarmTexts.LocalizedText;
				}

				// Looks up the skeleton for LocalizableText as server-system text and fills it
				// with the parameter values. The result is the final Text.
				var textTranslating = await this.client.LanguageManager.GetTextSkeletonAsync(TextType.ServerSystem, this.LocalizableText).ConfigureAwait(false);
				this.Text = this.StoredAlarmParameterValues.FormatToText(textTranslating.SegmentCollection);
			}
		}

		/// <summary>
		/// With no StoredAlarm every property yields its type's default: 0, null, or the default
		/// DateTime.
		/// </summary>
		private T GetStoredOrDefault<T>(Func<RemStoredAlarm, T> getParameter) => this.StoredAlarm == null ? default(T) : getParameter(this.StoredAlarm);
		private Task<T> GetStoredOrDefaultAsync<T>(Func<RemStoredAlarm, Task<T>> getParameter) => this.StoredAlarm == null ? Task.FromResult(default(T)) : getParameter(this.StoredAlarm);
	}
}
