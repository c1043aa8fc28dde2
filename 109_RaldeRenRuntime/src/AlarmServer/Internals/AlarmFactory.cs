/*
 * Hands out alarm ids and activation indexes, and builds activated-alarm objects from project
 * definitions. When a custom alarm has no configured id, an id above int.MaxValue is generated,
 * mapped by name in a shared dictionary, and put on a free queue when the alarm is removed, so
 * later requests reuse it first. One lock guards that map, the free queue and the id counter, and
 * Initialize sets the point the counter starts from. The two struct alarm types in this file react
 * to bit or value changes and describe themselves for storage.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RaldeRen.ProjectFileModel;
using RaldeRen.Runtime.Shared;
using RaldeRen.Runtime.LanguageServer;
using RaldeRen.RemoteService;
using RaldeRen.ProjectFileModel.Internals;

namespace RaldeRen.Runtime.AlarmServer.Internals
{
	internal static class ActivatedAlarmFactory
	{
		/// <summary>
		/// Maps alarm names or group-qualified keys to ids. Only GetGivenOrNewAlarmId and
		/// TryGetCustomAlarmId add entries, never for ids taken directly from a definition.
		/// </summary>
		private static readonly Dictionary<string, uint> alarmIds = new Dictionary<string, uint>();
		/// <summary>
		/// Holds ids released by RemoveCustomAlarmId, which are handed out first-in first-out
		/// before the counter advances.
		/// </summary>
		private static readonly Queue<uint> freeAlarmIds = new Queue<uint>();
		/// <summary>
		/// Counter behind generated ids: each new id is this value after increment, plus
		/// int.MaxValue.
		/// </summary>
		private static int latestGivenIndex;
		private static readonly object alarmIdsLock = new object();

		/// <summary>
		/// Counts activations in order, guarded by activationLock rather than the id lock.
		/// </summary>
		private static uint alarmActivationIndex = 0;
		private static readonly object activationLock = new object();

		/// <summary>
		/// With 5 configured instances, the first generated id is 6 + int.MaxValue = 2147483653.
		/// </summary>
		public static void Initialize(int alarmInstanceCount)
		{
			lock (alarmIdsLock)
			{
				latestGivenIndex = alarmInstanceCount;
			}
		}

		/// <summary>
		/// Looks up a name without allocating anything; returns false and id 0 when the name was
		/// never mapped.
		/// </summary>
		public static bool TryGetAlarmId(string name, out uint alarmId)
		{
			lock (alarmIdsLock)
			{
				if (!alarmIds.ContainsKey(name))
				{
					alarmId = 0;
					return false;
				}
				alarmId = alarmIds[name];
				return true;
			}
		}
		/// <summary>
		/// Frees the id only if it is above int.MaxValue, the range of generated ids. A mapped id
		/// at or below that stays mapped, and an unknown name does nothing.
		/// </summary>
		public static void RemoveCustomAlarmId(string clearedAlarmName)
		{
			lock (alarmIdsLock)
			{
				if (alarmIds.ContainsKey(clearedAlarmName))
				{
					uint id = alarmIds[clearedAlarmName];
					if (id > int.MaxValue)
					{
						freeAlarmIds.Enqueue(id);
						alarmIds.Remove(clearedAlarmName);
					}
				}
			}
		}

		/// <summary>
		/// Returns the existing id for a name, or else assigns one, preferring freed ids. The
		/// addition runs unchecked because ++latestGivenIndex + int.MaxValue leaves the int range;
		/// the wrapped negative int cast to uint gives the value above int.MaxValue.
		/// </summary>
		public static uint GetGivenOrNewAlarmId(string name)
		{
			lock (alarmIdsLock)
			{
				if (alarmIds.ContainsKey(name))
					return alarmIds[name];
				uint newId = freeAlarmIds.Count > 0
					? unchecked((uint)freeAlarmIds.Dequeue())
					: unchecked((uint)(++latestGivenIndex + int.MaxValue));
				alarmIds.Add(name, newId);
				return newId;
			}
		}

		/// <summary>
		/// Returns the current index and then advances it. Once the counter holds uint.MaxValue, it
		/// is set back to 0 and 0 is returned, so uint.MaxValue itself is never handed out.
		/// </summary>
		internal static uint GetNextActivationIndex()
		{
			lock (activationLock)
			{
				if (alarmActivationIndex < uint.MaxValue)
				{
					return alarmActivationIndex++;
				}
				alarmActivationIndex = 0;
				return 0;
			}
		}

		/// <summary>
		/// Picks the id in this order: the instance ID, then the definition ID, then a numeric
		/// name, then a mapping under a group-qualified key, and finally a newly allocated id.
		/// </summary>
		public static bool TryGetCustomAlarmId(RemCustomAlarm customAlarm, out (uint id, string name) alarm)
		{
			uint id = customAlarm.ID != 0 ? customAlarm.ID : customAlarm.AlarmDefinition.ID;
			string name = customAlarm.AlarmDefinition.Name;
			if (id != 0)
			{
				// A name of null or "0" is replaced by the id text, so id 17 gives name "17".
				alarm = (id, name == null || name == "0" ? id.ToString() : name);
				return true;
			}
			// A numeric name doubles as the id, so name "42" yields (42, "42"), and no mapping is
			// stored.
			if (!string.IsNullOrEmpty(name) && name != "0" && uint.TryParse(name, out id))
			{
				alarm = (id, name);
				return true;
			}
			// From here on the result is always true: an existing mapping is reused, or a new id
			// is allocated and stored.
			lock (alarmIdsLock)
			{
				string nameKey = null;
				// Qualifying the key with the group full name keeps equal names in different
				// groups apart; group "Line1" and name "Overheat" give "Line1.Overheat".
				if (!string.IsNullOrEmpty(name) && name != "0")
				{
					nameKey = customAlarm.AlarmDefinition.GroupFullName + "." + name;
				}
				if (nameKey != null && alarmIds.TryGetValue(nameKey, out id))
				{
					alarm = (id, name);
					return true;
				}
				// given alarm name, but no alarm id defined or not yet mapped
				if (freeAlarmIds.Count > 0)
				{
					id = unchecked((uint)freeAlarmIds.Dequeue());
				}
				else
				{
					id = unchecked((uint)(++latestGivenIndex + int.MaxValue));
				}
				// Without a usable name, the key contains the new id, so each such call allocates
				// a fresh id and never finds an earlier one.
				if (nameKey == null)
				{
					nameKey = customAlarm.AlarmDefinition.GroupFullName + "." + id;
					alarm = (id, id.ToString());
				}
				else
				{
					alarm = (id, name);
				}
				alarmIds.Add(nameKey, id);
				return true;
			}
		}

		/// <summary>
		/// Copies the definition into a plain activated alarm. The text id becomes the full
		/// alarm-system text key, and LowActive and the attached parameters are taken over as they
		/// are.
		/// </summary>
		public static ActivatedAlarm CreateNewActivatedAlarm(uint alarmId, RemAlarmDef customAlarm, AlarmGroupInstance group, AlarmClass alarmClass)
		{
			Guard.ThrowIfArgumentNull("alarmInstance", customAlarm);

			return new ActivatedAlarm
			{
				AlarmId = alarmId,
				Name = customAlarm.Name,
				Priority = customAlarm.Priority,
				LocalizableAlarmText = TextGroupConverter.GetFullTextKey(customAlarm.TextID, TextGroupTypes.AlarmSystem),
				Parent = group,
				Class = alarmClass,
				LowActive = customAlarm.LowActive,
				AttachedRemParameters = customAlarm.AttachedParameters
			};
		}

		/// <summary>
		/// The instance creates the base object for its bit block type, and then the bit definition
		/// is attached. LowActive comes from the bit alarm and overrides whatever creation set.
		/// </summary>
		public static async Task<ActivatedAlarm> CreateNewActivatedBitBlockAlarmAsync(this BitBlockAlarmInstance alarmInstance, BitBlockAlarm bitAlarm)
		{
			Guard.ThrowIfArgumentNull(nameof(alarmInstance), alarmInstance);
			Guard.ThrowIfArgumentNull(nameof(bitAlarm), bitAlarm);

			ActivatedBitBlockAlarm newAlarm = await alarmInstance.CreateNewActivatedAlarmFromTypeAsync<ActivatedBitBlockAlarm>(alarmInstance.BitBlockAlarmType, bitAlarm).ConfigureAwait(false);
			newAlarm.LowActive = bitAlarm.LowActive;
			newAlarm.BitAlarm = bitAlarm;

			return newAlarm;
		}

		/// <summary>
		/// The instance creates the base object for its value alarm type, and then the compared
		/// value definition is attached.
		/// </summary>
		public static async Task<ActivatedAlarm> CreateNewActivatedValueAlarmAsync(this ValueAlarmInstance alarmInstance, ValueAlarm valueAlarm)
		{
			Guard.ThrowIfArgumentNull(nameof(alarmInstance), alarmInstance);
			Guard.ThrowIfArgumentNull(nameof(valueAlarm), valueAlarm);

			ActivatedValueAlarm newAlarm = await alarmInstance.CreateNewActivatedAlarmFromTypeAsync<ActivatedValueAlarm>(alarmInstance.ValueAlarmType, valueAlarm).ConfigureAwait(false);
			newAlarm.ValueAlarm = valueAlarm;

			return newAlarm;
		}
	}

	/// <summary>
	/// Activated alarm for a single bit of a bit block.
	/// </summary>
	internal class ActivatedBitBlockAlarm : ActivatedStructAlarm
	{
		internal BitBlockAlarm BitAlarm { get; set; }

		/// <summary>
		/// Returns false for events on other bits, so the caller can tell the alarm ignored them.
		/// The alarm is active while the bit differs from LowActive: with LowActive false, bit true
		/// activates and bit false deactivates; with LowActive true this is reversed.
		/// </summary>
		protected override async Task<bool> OnEventValueChanged(bool bitValue, uint activationIndex, long bitNumber, DateTime timestamp)
		{
			if (BitAlarm.BitNumber != bitNumber)
			{
				return false;
			}

			if (BitAlarm.LowActive != bitValue)
			{
				await ActivateAsync(timestamp, activationIndex, false).ConfigureAwait(false);
			}
			else
			{
				await DeactivateAsync(timestamp, null).ConfigureAwait(false);
			}

			return true;
		}

		/// <summary>
		/// Describes the alarm for persistence with its group, localized texts and bit definition.
		/// The localizable name and text fall back to the raw keys when no language server is
		/// registered.
		/// </summary>
		public override StorableAlarmState OnGetStorableAlarmState(AlarmInstance alarmInstance)
		{
			ILanguageServer languageServer = Parent.AlarmServer.ObjectService.GetObject<ILanguageServer>();

			StorableComplexAlarmDefinition groupDefinitions = new StorableComplexAlarmDefinition
			{
				GroupDefinition = Parent.GetStorableAlarmGroupDefinition(),
				Name = Name,
				LocalizedText = GetLocalizedText(alarmInstance),
				LocalizedName = GetLocalizedName(alarmInstance),
				LocalizableName = languageServer?.GetLocalizableText(LocalizableAlarmName) ?? LocalizableAlarmName,
				LocalizableText = languageServer?.GetLocalizableText(LocalizableAlarmText) ?? LocalizableAlarmText,
				AlarmTypeName = alarmInstance?.AlarmDefinition.TypeName,
				AlarmInstanceType = RemAlarmInstanceTypeInfo.Bit
			};
			return new StorableComplexAlarmState
			{
				AlarmDefinition = groupDefinitions,
				InstanceType = new StorableAlarmInstanceType
				{
					BitNumber = Convert.ToInt16(BitAlarm.BitNumber),
					ClassDefinition = Parent.AlarmServer.GetStorableClassDefinition(Class),
					Name = BitAlarm.Name,
					LowActive = BitAlarm.LowActive,
					Priority = BitAlarm.Priority
				}
			};
		}
	}

	/// <summary>
	/// Activated alarm that fires when a watched value equals the configured one.
	/// </summary>
	internal class ActivatedValueAlarm : ActivatedStructAlarm
	{
		internal ValueAlarm ValueAlarm { get; set; }

		/// <summary>
		/// The bool argument is not used. A matching value activates and returns true. Otherwise
		/// the parent's ResetMode decides: ResetOnNegativeValue deactivates only on the negated
		/// value (configured 5, received -5), and ResetAllOnZero only on 0. Any other value or mode
		/// leaves the alarm as it is and returns false.
		/// </summary>
		protected override async Task<bool> OnEventValueChanged(bool dummy, uint activationIndex, long value, DateTime timestamp)
		{
			if (value == ValueAlarm.Value)
			{
				await ActivateAsync(timestamp, activationIndex, false).ConfigureAwait(false);
				return true;
			}
			switch (ValueAlarm.Parent.ResetMode)
			{
				case ResetMode.ResetOnNewValue:
					await DeactivateAsync(timestamp, null).ConfigureAwait(false);// we activate always and deactivate at the next changed value
					return false;
				case ResetMode.ResetOnNegativeValue:
					if (value == -ValueAlarm.Value)
					{
						await DeactivateAsync(timestamp, null).ConfigureAwait(false);
						return true;
					}
					break;
				case ResetMode.ResetAllOnZero:
					if (value == 0)
					{
						await DeactivateAsync(timestamp, null).ConfigureAwait(false);
						return true;
					}
					break;
			}
			return false;
		}

		/// <summary>
		/// Same storage shape as the bit alarm, but marked Simple, and it carries the compared
		/// value instead of a bit number and LowActive.
		/// </summary>
		public override StorableAlarmState OnGetStorableAlarmState(AlarmInstance alarmInstance)
		{
			ILanguageServer languageServer = Parent.AlarmServer.ObjectService.GetObject<ILanguageServer>();

			StorableComplexAlarmDefinition groupDefinitions = new StorableComplexAlarmDefinition
			{
				GroupDefinition = Parent.GetStorableAlarmGroupDefinition(),
				Name = Name,
				LocalizedText = GetLocalizedText(alarmInstance),
				LocalizedName = GetLocalizedName(alarmInstance),
				LocalizableName = languageServer?.GetLocalizableText(LocalizableAlarmName) ?? LocalizableAlarmName,
				LocalizableText = languageServer?.GetLocalizableText(LocalizableAlarmText) ?? LocalizableAlarmText,
				AlarmTypeName = alarmInstance?.AlarmDefinition.TypeName,
				AlarmInstanceType = RemAlarmInstanceTypeInfo.Simple
			};
			return new StorableComplexAlarmState
			{
				AlarmDefinition = groupDefinitions,
				InstanceType = new StorableAlarmInstanceType
				{
					ClassDefinition = Parent.AlarmServer.GetStorableClassDefinition(Class),
					Name = ValueAlarm.Name,
					Priority = ValueAlarm.Priority,
					Value = ValueAlarm.Value
				}
			};
		}
	}
}
