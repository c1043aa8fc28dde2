using System;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.FormatingText;
using RaldeRen.Runtime.Shared;
using RaldeRen.Runtime.System.Helper;

namespace RaldeRen.Runtime.System.Alarm
{
	/// <summary>
	/// Base class for all alarm items incl. custom alarms
	/// </summary>
	public class AlarmItemBase
	{
		/// <summary>
		/// The connection to the RaldeRen.AlarmManager.
		/// </summary>
		protected readonly IServerRuntimeClient client;
		/// <summary>
		/// The external alarm ID.
		/// </summary>
		protected readonly uint id;

		/// <summary>
		/// Convenience property for GetStateInfo. Returns an AlarmStateInfo struct which is valid for the
		/// alarms current AlarmState.
		/// </summary>
		public AlarmStateInfo StateInfo
		{
			get
			{
				// Without a class the alarm still yields state info, with empty text, "0", black
				// and white, so callers never get null.
				if (Class != null)
					return Class.GetStateInfo(AlarmState);
				else
					return new AlarmStateInfo("", "0", Colors.Black, Colors.White);
			}
		}

		/// <summary>
		/// The alarm's name.
		/// </summary>
		private string name;

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="remAlarmStateInfo"></param>
		/// <param name="client"></param>
		internal AlarmItemBase(RemAlarmStateInfo remAlarmStateInfo, IServerRuntimeClient client)
		{
			// Only the state info is checked here; a null client is accepted and fails later, when
			// Name has to ask the alarm manager.
			Guard.ThrowIfArgumentNull(nameof(remAlarmStateInfo), remAlarmStateInfo);

			this.client = client;
			this.id = remAlarmStateInfo.ID;
			// The remote state is mapped to the local AlarmState once here, and the cache maps
			// each later change the same way.
			AlarmState = remAlarmStateInfo.State.ToAlarmState();
			ActivationTime = remAlarmStateInfo.Timestamp;
			User = remAlarmStateInfo.User;
			Machine = remAlarmStateInfo.Machine;
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="remNewAlarm">The remote new alam which was received from the Alarm manager.</param>
		/// <param name="client">The connection to the RaldeRen.AlarmManager.</param>
		internal AlarmItemBase(RemNewAlarm remNewAlarm, IServerRuntimeClient client)
			: this((RemAlarmStateInfo)remNewAlarm, client)
		{
			// This check runs after the chained constructor has already read the same object
			// through the cast.
			Guard.ThrowIfArgumentNull(nameof(remNewAlarm), remNewAlarm);

			DeactivationTime = remNewAlarm.DeactivationTime;
			AcknowledgeTime = remNewAlarm.AcknowledgeTime;
			ActivationCounter = remNewAlarm.ActivationCounter;
			Priority = remNewAlarm.Priority;
			LocalizableText = remNewAlarm.TextID;
			RemParameterValues = remNewAlarm.ParameterValues;

			// A value alarm takes its name as alarm name + "#" + assignment name, for example
			// "Motor#Overheat", and the bit-block check is skipped.
			var newValueAlarm = remNewAlarm as RemValueAlarm;
			if (newValueAlarm != null)
			{
				this.name = newValueAlarm.Name + "#" + newValueAlarm.AssignmentName;
				return;
			}
			
			// A bit-block alarm uses the bit name after the "#". Any other kind leaves name null
			// so Name fetches it on demand.
			var rem = remNewAlarm as RemBitBlockAlarm;
			if (rem != null)
				this.name = rem.Name + "#" + rem.BitName;
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="remCustomAlarm">The remote custom alam which was received from the Alarm manager.</param>
		/// <param name="client">The connection to the RaldeRen.AlarmManager.</param>
		internal AlarmItemBase(RemCustomAlarm remCustomAlarm, IServerRuntimeClient client)
			: this((RemAlarmStateInfo)remCustomAlarm, client)
		{
			Guard.ThrowIfArgumentNull(nameof(remCustomAlarm), remCustomAlarm);

			// A custom alarm takes its name, priority and text id from its definition, not from
			// the remote alarm.
			name = remCustomAlarm.AlarmDefinition.Name;
			Priority = remCustomAlarm.AlarmDefinition.Priority;
			LocalizableText = remCustomAlarm.AlarmDefinition.TextID;
			RemParameterValues = remCustomAlarm.ParameterValues;
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="remActiveCustomAlarm">The active remote custom alam which was received from the Alarm manager.</param>
		/// <param name="client">The connection to the RaldeRen.AlarmManager.</param>
		internal AlarmItemBase(RemActiveCustomAlarm remActiveCustomAlarm, IServerRuntimeClient client)
			: this((RemCustomAlarm)remActiveCustomAlarm, client)
		{
			// Only the active variant carries the times and counter; a plain custom alarm keeps
			// their defaults.
			Guard.ThrowIfArgumentNull(nameof(remActiveCustomAlarm), remActiveCustomAlarm);

			AcknowledgeTime = remActiveCustomAlarm.AcknowledgeTime;
			DeactivationTime = remActiveCustomAlarm.DeactivationTime;
			AcknowledgeTime = remActiveCustomAlarm.AcknowledgeTime;
			ActivationCounter = remActiveCustomAlarm.ActivationCounter;
		}

		public RemParameterValue[] RemParameterValues { get; }

		/// <summary>
		/// Returns a <see cref="string"/> that represents this <see cref="RaldeRen.Runtime.System.Alarm.AlarmItemBase"/>.
		/// </summary>
		/// <returns>A <see cref="string"/> that represents this <see cref="RaldeRen.Runtime.System.Alarm.AlarmItemBase"/>.</returns>
		public override string ToString()
		{
			// "???" stays only for a state not listed in the switch.
			string activatedDate = "???";

			switch (AlarmState)
			{
				// Both acknowledged states show the acknowledge time, so ToString gives "time text
				// state" with the time matching the state.
				case AlarmState.ActiveAck:
				case AlarmState.InactiveAck:
					activatedDate = string.Format("{0}", AcknowledgeTime.ToString());
					break;
				case AlarmState.Active:
					activatedDate = string.Format("{0}", ActivationTime.ToString());
					break;
				case AlarmState.Inactive:
				case AlarmState.Cleared:
					activatedDate = string.Format("{0}", DeactivationTime.ToString());
					break;
				default:
					break;
			}
			return string.Format("{0} {1} {2}", activatedDate, Text, AlarmState);
		}

		/// <summary>
		/// Parameter1, Parameter2 and LocalizableParam1 fall back to empty or zero while this is
		/// null.
		/// </summary>
		internal FormattableParameterValueCollection ParameterValues { get; set; }


		/// <summary>
		/// The alarm's name. 
		/// </summary>
		/// <remarks>
		///<para>
		/// For value alarms, the name is constructed of the following information: alarm name + '#' + assignment name
		/// Note the '#' character! For BitBlock alarms, the assignment name is replaced with the bit name.
		/// </para>
		/// <para>
		/// The name for customalarms is identified by the property 'Name' of the alarm definition.
		/// </para>
		/// </remarks>
		public string Name
		{
			get
			{
				// The name is fetched once and cached. A missing definition caches an empty
				// string, so the call is not repeated.
				if (name == null)
				{
					// Result blocks the calling thread until the alarm manager answers, and a
					// failed call surfaces as an AggregateException.
					var def = client.AlarmManager.GetAlarmDefinitionAsync(id).Result;
					name = def == null ? string.Empty : def.Name;
				}
				return name;
			}
		}
		/// <summary>
		/// Name of the RaldeRen server where the alarm was raised.
		/// This property is obsolete since RaldeRen 3 and should not be used.
		/// </summary>
		public string Server => string.Empty;
		/// <summary>
		/// The alarm's text.
		/// </summary>
		public string Text { get; protected set; }
		/// <summary>
		/// The alarm's text in a localizable format. The string format is: "string resource id:parameter values".<br/>
		/// It is recommended(!) to localize the parameter values also.
		/// </summary>
		/// <example>
		/// ID_AlarmNormal:Component_Motor1;Fire;DB1.label33:overheat
		/// ID_AlarmWithLocalizableParameters:component_25,DB1.label33:overheat
		/// </example>
		public string LocalizableText { get; internal set; }
		/// <summary>
		/// The alarm's current state.
		/// </summary>
		public AlarmState AlarmState { get; internal set; }
		/// <summary>
		/// The alarm's class which defines valid states and colors.
		/// </summary>
		public AlarmClass Class { get; internal set; }
		/// <summary>
		/// The alarm's group.
		/// </summary>
		public AlarmGroup Group { get; internal set; }
		/// <summary>
		/// Event raised when the alarm's AlarmState has been changed.
		/// </summary>
		public event EventHandler<EventArgs> AlarmStateChanged;

		/// <summary>
		/// Executes the AlarmStateChanged.
		/// </summary>
		internal void OnAlarmStateChanged()
		{
			// The handler is read twice, so one removed between the check and the call can leave
			// it null.
			if (AlarmStateChanged != null)
				AlarmStateChanged(this, new EventArgs());
		}
		/// <summary>
		/// The time the alarm has been activated.
		/// </summary>
		public DateTime ActivationTime { get; internal set; }
		/// <summary>
		/// The time the alarm has been deactivated.
		/// </summary>
		public DateTime DeactivationTime { get; internal set; }
		/// <summary>
		/// The time the alarm has been acknowledged. It contains the current time, if the alarm has not been acknowledged yet.
		/// </summary>
		public DateTime AcknowledgeTime { get; internal set; }
		/// <summary>
		/// The alarm's activation counter, i.e. the number of times it has been activated.
		/// </summary>
		public int ActivationCounter { get; internal set; }
		/// <summary>
		/// The alarm's priority. 0 indicates no priority (default), priority starts at 1 and lowers to 21 (from highest to lowest).
		/// </summary>
		public int Priority { get; internal set; }

		/// <summary>
		/// Get the alarms first parameter's locale dependent string id.
		/// </summary>
		public string LocalizableParam1
		{
			get 	{ return ParameterValues?.GetParam1Source() ?? String.Empty; }
		}

		/// <summary>
		/// Get the alarms first parameter's string value. (= same as Parameter1)
		/// </summary>
		[Obsolete("Use Parameter1 instead.")]
		public string Param1
		{
			get { return Parameter1; }
		}

		/// <summary>
		/// Get the alarms second parameter's int value. (= same as Parameter2)
		/// </summary>
		[Obsolete("Use Parameter2 instead.")]
		public int Param2
		{
			get { return Parameter2; }
		}

		/// <summary>
		/// Get the alarms first parameter's string value.
		/// </summary>
		public string Parameter1
		{
			get { return ParameterValues?.GetParam1Value() ?? String.Empty; }
		}

		/// <summary>
		/// Get the alarms second parameter's int value.
		/// </summary>
		public int Parameter2
		{
			get { return ParameterValues?.GetParam2Value() ?? 0; }
		}

		/// <summary>
		/// Optional user who raised/changed the alarm.
		/// </summary>
		public string User { get; internal set; }
		/// <summary>
		/// Optional machine from where the alarm was raised/changed,
		/// </summary>
		public string Machine { get; internal set; }
		/// <summary>
		/// Generic user data.
		/// </summary>
		public object Tag { get; set; } //for user settable data
	}
}
