/*
 * Converts alarm-server objects into the Rem* types used by the remote service: states,
 * acknowledge types, classes, groups, definitions and activated alarms. It also converts a remote
 * state back into activation flags. ToRemAlarmStateInfo chooses between a full activation record
 * built by ToRemActiveAlarm and a short state-change record. The class, definition and alarm
 * conversions reuse the state and acknowledge mappers. UpdateLocalizableTexts fills in missing
 * localization keys on a stored alarm in place.
 */
using RaldeRen.Runtime.AlarmServer.Internals;
using RaldeRen.Runtime.Parameter;
using RaldeRen.Runtime.Shared;
using RaldeRen.Runtime.Internals;
using RaldeRen.ProjectFileModel;
using RaldeRen.ProjectFileModel.Internals;
using RaldeRen.RemoteService;
using System.Collections.Generic;
using System.Linq;


namespace RaldeRen.Runtime.AlarmServer
{
	public static class AlarmServerExtensions
	{
		/// <summary>
		/// Maps each server state onto its remote state one to one, with the acknowledged states
		/// taking the short Ack names; any value not listed becomes None.
		/// </summary>
		internal static RemAlarmStates ToRemAlarmState(this AlarmStates states)
		{
			switch (states)
			{
				case AlarmStates.Cleared: return RemAlarmStates.Cleared;
				case AlarmStates.Active: return RemAlarmStates.Active;
				case AlarmStates.Inactive: return RemAlarmStates.Inactive;
				case AlarmStates.ActiveAcknowledged: return RemAlarmStates.ActiveAck;
				case AlarmStates.AcknowledgedInactive: return RemAlarmStates.InactiveAck;
				default: return RemAlarmStates.None;
			}
		}

		/// <summary>
		/// Turns a remote state into activation flags: an acknowledged state is its base flag
		/// combined with Acknowledged, so InactiveAck gives Inactivated | Acknowledged. None and
		/// any unlisted value fall back to Cleared.
		/// </summary>
		internal static ActivatedAlarm.ActiveStates ToActiveStates(this RemAlarmStates states)
		{
			switch (states)
			{
				case RemAlarmStates.Active: return ActivatedAlarm.ActiveStates.Activated;
				case RemAlarmStates.Inactive: return ActivatedAlarm.ActiveStates.Inactivated;
				case RemAlarmStates.ActiveAck: return ActivatedAlarm.ActiveStates.Activated | ActivatedAlarm.ActiveStates.Acknowledged;
				case RemAlarmStates.InactiveAck: return ActivatedAlarm.ActiveStates.Inactivated | ActivatedAlarm.ActiveStates.Acknowledged;
				case RemAlarmStates.Cleared: return ActivatedAlarm.ActiveStates.Cleared;
				default: return ActivatedAlarm.ActiveStates.Cleared;
			}
		}

		/// <summary>
		/// An unlisted acknowledge type falls back to plain Acknowledge rather than NoAcknowledge.
		/// </summary>
		internal static RemAcknowledgeMode ToRemAcknowledgeMode(this AcknowledgeType acknowledgeType)
		{
			switch (acknowledgeType)
			{
				case AcknowledgeType.NoAcknowledge: return RemAcknowledgeMode.NoAcknowledge;
				case AcknowledgeType.Acknowledge: return RemAcknowledgeMode.Acknowledge;
				case AcknowledgeType.ActiveOnly: return RemAcknowledgeMode.ActiveOnlyAcknowledgeMode;
				case AcknowledgeType.InactiveOnly: return RemAcknowledgeMode.InactiveOnlyAcknowledgeMode;
				default: return RemAcknowledgeMode.Acknowledge;
			}
		}

		/// <summary>
		/// For each of the five states, reads that state's colors and icon from the class's
		/// attached parameters and takes the state's text id from the class itself.
		/// </summary>
		public static RemAlarmClass ToRemAlarmClass(this AlarmClass alarmClass)
		{
			RemAlarmClass result = new RemAlarmClass
			{
				Name = alarmClass.Name,
				TextID = alarmClass.NameTextId,

				ActiveAckColors = alarmClass.AttachedParameters.ToRemAlarmColors(AttachedAlarmClassParameterSectionalNames.ActiveAcknowledge),
				ActiveAckIcon = alarmClass.AttachedParameters.GetAlarmClassParameterValue<byte[]>(AttachedAlarmClassParameterNames.IconActiveAcknowledge),
				ActiveAckTextID = alarmClass.TextIdActiveAcknowledged,

				ActiveColors = alarmClass.AttachedParameters.ToRemAlarmColors(AttachedAlarmClassParameterSectionalNames.Active),
				ActiveIcon = alarmClass.AttachedParameters.GetAlarmClassParameterValue<byte[]>(AttachedAlarmClassParameterNames.IconActive),
				ActiveTextID = alarmClass.TextIdActive,

				InactiveAckColors = alarmClass.AttachedParameters.ToRemAlarmColors(AttachedAlarmClassParameterSectionalNames.InactiveAcknowledge),
				InactiveAckIcon = alarmClass.AttachedParameters.GetAlarmClassParameterValue<byte[]>(AttachedAlarmClassParameterNames.IconInactiveAcknowledge),
				InactiveAckTextID = alarmClass.TextIdAcknowledgedInactive,

				InactiveColors = alarmClass.AttachedParameters.ToRemAlarmColors(AttachedAlarmClassParameterSectionalNames.Inactive),
				InactiveIcon = alarmClass.AttachedParameters.GetAlarmClassParameterValue<byte[]>(AttachedAlarmClassParameterNames.IconInactive),
				InactiveTextID = alarmClass.TextIdInactive,

				ClearedColors = alarmClass.AttachedParameters.ToRemAlarmColors(AttachedAlarmClassParameterSectionalNames.Cleared),
				ClearedIcon = alarmClass.AttachedParameters.GetAlarmClassParameterValue<byte[]>(AttachedAlarmClassParameterNames.IconCleared),
				ClearedTextID = alarmClass.TextIdCleared,

				AcknowledgeMode = alarmClass.AcknowledgeType.ToRemAcknowledgeMode()
			};
			return result;
		}

		// Provides the specified alarm colors. Returns null, if the color parameters don't exist in project
		public static RemAlarmColors ToRemAlarmColors(this ParameterCollection alarmClassParameters, AttachedAlarmClassParameterSectionalNames parameterNameSuffix)
		{
			// With no attached parameters, no color object is built, so every *Colors property of
			// the converted class is null.
			if (alarmClassParameters == null) return null;
			return new RemAlarmColors
			{
				ForeColor = alarmClassParameters.GetAlarmClassParameterValue<int>(AttachedAlarmClassParameterSectionalNames.ForeColor, parameterNameSuffix),
				BackColor = alarmClassParameters.GetAlarmClassParameterValue<int>(AttachedAlarmClassParameterSectionalNames.BackColor, parameterNameSuffix)
			};
		}

		/// <summary>
		/// Recurses through the child groups so the whole subtree is sent; a null Groups list stays
		/// null instead of becoming an empty array.
		/// </summary>
		internal static RemAlarmGroup ToRemAlarmGroup(this AlarmGroupInstance alarmGroup)
		{
			// The icon ends up null when the parameter is missing, is not a fixed-value parameter,
			// or holds something other than a byte array.
			var iconParameter =
				alarmGroup.GroupDefinition.AttachedParameters.GetValueOrDefault(AttachedAlarmGroupParameterNames.Icon.ToString()) as IFixedValueParameter;

			return new RemAlarmGroup
			{
				Groups = alarmGroup.Groups?.Select(ag => ag.ToRemAlarmGroup()).ToArray(),
				Name = alarmGroup.GroupDefinition.Name,
				TextID = alarmGroup.GroupDefinition.NameTextId,
				Icon = iconParameter?.Value as byte[]
			};
		}

		/// <summary>
		/// Takes the id from the instance and everything else from its project definition and
		/// class. GroupFullName comes from the parent group, so the instance needs a parent.
		/// </summary>
		internal static RemAlarmDef ToRemAlarmDef(this AlarmInstance alarm)
		{
			return new RemAlarmDef
			{
				Name = alarm.AlarmDefinition.Name,
				ID = alarm.Id,
				GroupFullName = alarm.Parent.GroupDefinition.GetFullName(),
				AcknowledgeMode = alarm.Class.AcknowledgeType.ToRemAcknowledgeMode(),
				Class = alarm.Class.Name,
				LowActive = alarm.AlarmDefinition.LowActive,
				Priority = alarm.AlarmDefinition.Priority,
				TextID = alarm.AlarmDefinition.TextId,
				LocalizableName = alarm.AlarmDefinition.NameTextId,
				AttachedParameters = alarm.AlarmDefinition.AttachedParameters.Select(parameter => parameter.ToRemParameter()).ToArray()
			};
		}

		internal static RemAlarmStateInfo ToRemActiveAlarm(this ActivatedAlarm alarm, bool fromStateChanged = false)
		{
			// A custom alarm has no project definition, so on its first report its definition is
			// rebuilt from the activated alarm and sent along with the state. Later state changes
			// (fromStateChanged) take the lighter branch below.
			if (alarm.IsCustomAlarm && !fromStateChanged)
			{
				var result = new RemActiveCustomAlarm()
				{
					AlarmDefinition = new RemAlarmDef
					{
						Name = alarm.Name,
						ID = alarm.AlarmId,
						GroupFullName = alarm.Parent.GroupDefinition.GetFullName(),
						AcknowledgeMode = alarm.Class.AcknowledgeType.ToRemAcknowledgeMode(),
						Class = alarm.Class.Name,
						LowActive = alarm.LowActive,
						Priority = alarm.Priority,
						TextID = alarm.LocalizableAlarmText,
						AttachedParameters = alarm.AttachedParameters.GetValueOrDefault(parameters => parameters.Select(param => param.ToRemParameter()).ToArray())
					},

					ID = alarm.AlarmId,
					State = alarm.State.ToRemAlarmState(),
					AcknowledgeTime = alarm.AcknowledgeTime,
					ActivationCounter = alarm.ActivationCounter,
					Timestamp = alarm.ActivationTime,
					DeactivationTime = alarm.DeactivationTime,
					Machine = alarm.StateChangeInfo.GetValueOrDefault(info => info.MachineName),
					User = alarm.StateChangeInfo.GetValueOrDefault(info => info.UserName),
					ParameterValues = alarm.AttachedParameterValues?.ToArray()
				};
				return result;
			}
			else
			{
				RemNewAlarm result;
				// The remote type follows the runtime type: value alarms and bit-block alarms add
				// their assignment or bit name, and any other alarm gets a plain RemNewAlarm.
				var valueAlarmState = alarm as ActivatedValueAlarm;
				if (valueAlarmState != null)
				{
					result = new RemValueAlarm
					{
						Name = valueAlarmState.AlarmName,
						AssignmentName = valueAlarmState.ValueAlarm.Name
					};
				}
				else
				{
					var bitBlockAlarmState = alarm as ActivatedBitBlockAlarm;
					if (bitBlockAlarmState != null)
					{
						result = new RemBitBlockAlarm
						{
							Name = bitBlockAlarmState.AlarmName,
							BitName = bitBlockAlarmState.BitAlarm.Name,
						};
					}
					else result = new RemNewAlarm();
				}

				// These fields are shared by all three record types, so they are set once, after
				// the type has been chosen.
				result.ID = alarm.AlarmId;
				result.GroupFullName = alarm.Parent.GroupDefinition.GetFullName();
				result.Class = alarm.Class.Name;
				result.State = alarm.State.ToRemAlarmState();
				result.Priority = alarm.Priority;
				result.TextID = alarm.LocalizableAlarmText;
				result.AcknowledgeTime = alarm.AcknowledgeTime;
				result.ActivationCounter = alarm.ActivationCounter;
				result.Timestamp = alarm.ActivationTime;
				result.DeactivationTime = alarm.DeactivationTime;
				result.Machine = alarm.StateChangeInfo.GetValueOrDefault(info => info.MachineName);
				result.User = alarm.StateChangeInfo.GetValueOrDefault(info => info.UserName);
				result.ParameterValues = alarm.AttachedParameterValues?.ToArray();

				return result;
			}
		}

		/// <summary>
		/// Active alarms get a full record. Passing ActivationCounter &gt; 1 means a custom alarm
		/// sends its definition only on its first activation: a counter of 1 gives false and the
		/// custom branch, while 2 gives true and the lighter branch.
		/// </summary>
		internal static RemAlarmStateInfo ToRemAlarmStateInfo(this ActivatedAlarm alarm)
		{
			switch (alarm.State)
			{
				case AlarmStates.Active: return alarm.ToRemActiveAlarm(alarm.ActivationCounter > 1);
				default:
					// Every other state sends only id, machine, user, state and the time matching
					// the change. For Cleared and InactiveAck the later of acknowledge and
					// deactivation time wins, so an acknowledge at t=5 after a deactivation at t=3
					// gives 5. A state not listed gets DateTime.MinValue.
					return new RemAlarmStateInfo()
					{
						ID = alarm.AlarmId,
						Machine = alarm.StateChangeInfo.GetValueOrDefault(info => info.MachineName),
						User = alarm.StateChangeInfo.GetValueOrDefault(info => info.UserName),
						State = alarm.State.ToRemAlarmState(),
						Timestamp =
							alarm.State == AlarmStates.Inactive ? alarm.DeactivationTime
							: alarm.State == AlarmStates.ActiveAcknowledged ? alarm.AcknowledgeTime
							: (alarm.State == AlarmStates.Cleared || alarm.State == AlarmStates.AcknowledgedInactive) ? (alarm.AcknowledgeTime > alarm.DeactivationTime ? alarm.AcknowledgeTime : alarm.DeactivationTime)
							: System.DateTime.MinValue
					};
			}
		}

		/// <summary>
		/// Each key is filled only when it is null or empty, so keys that are already stored are
		/// kept. The default keys are built from the class name, the group full name and the alarm
		/// name.
		/// </summary>
		public static void UpdateLocalizableTexts(this RemStoredAlarm storedAlarm)
		{
			if (string.IsNullOrEmpty(storedAlarm.LocalizableClassName))
				storedAlarm.LocalizableClassName = LocalizableKeyConstants.GetLocalizableAlarmClassName(storedAlarm.ClassName);

			if (string.IsNullOrEmpty(storedAlarm.LocalizableParentName))
				storedAlarm.LocalizableParentName = LocalizableKeyConstants.GetLocalizableAlarmGroupName(storedAlarm.GroupFullName);

			if (string.IsNullOrEmpty(storedAlarm.LocalizableStateText))
			{
				// A state without a case here, such as None, leaves the state text empty.
				switch (storedAlarm.State)
				{
					case RemAlarmStates.Cleared:
						storedAlarm.LocalizableStateText = LocalizableKeyConstants.GetLocalizableTextCleared(storedAlarm.ClassName);
						break;
					case RemAlarmStates.Active:
						storedAlarm.LocalizableStateText = LocalizableKeyConstants.GetLocalizableTextActive(storedAlarm.ClassName);
						break;
					case RemAlarmStates.Inactive:
						storedAlarm.LocalizableStateText = LocalizableKeyConstants.GetLocalizableTextInactive(storedAlarm.ClassName);
						break;
					case RemAlarmStates.ActiveAck:
						storedAlarm.LocalizableStateText = LocalizableKeyConstants.GetLocalizableTextActiveAcknowledged(storedAlarm.ClassName);
						break;
					case RemAlarmStates.InactiveAck:
						storedAlarm.LocalizableStateText = LocalizableKeyConstants.GetLocalizableTextAcknowledgedInactive(storedAlarm.ClassName);
						break;
				}
			}

			// The name and text keys are both derived from the same pair of group full name and
			// alarm name.
			if (string.IsNullOrEmpty(storedAlarm.LocalizableName))
				storedAlarm.LocalizableName = LocalizableKeyConstants.GetLocalizableAlarmName(storedAlarm.GroupFullName, storedAlarm.Name);

			if (string.IsNullOrEmpty(storedAlarm.LocalizableText))
				storedAlarm.LocalizableText = LocalizableKeyConstants.GetLocalizableAlarmText(storedAlarm.GroupFullName, storedAlarm.Name);
		}
	}
}
