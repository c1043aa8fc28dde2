/*
 * Models one configured alarm at runtime. It watches the alarm's event variable, turns value
 * changes into activated alarms, and builds activated alarms on request from the alarm definition
 * or from an alarm type item. StartAsync subscribes OnValueChangedAsync to the event variable.
 * Each usable notification updates PreviousValue and then runs OnVariableEventStateChangeAsync.
 * That method first offers the change to the alarms already attached, through
 * FireVariableEventChangedAsync and EnumActivatedAlarms, and creates a new activated alarm only
 * when none of them took it. Every new activated alarm goes through the virtual AttachToInstance,
 * which subclasses override to keep their own collections.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RaldeRen.Diagnostics;
using RaldeRen.ProjectFileModel;
using RaldeRen.ProjectFileModel.Internals;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.Internals;
using RaldeRen.Runtime.Shared;
using RaldeRen.Runtime.VariableServer;

namespace RaldeRen.Runtime.AlarmServer.Internals
{
    internal abstract class AlarmInstance
    {
        private LocalizedSystemAlarmTexts localizedSystemAlarmTexts;
        /// <summary>
        /// Built on the first call to GetStorableAlarmDefinition and reused after that, so later
        /// changes to the definition, class or texts are not picked up.
        /// </summary>
        private StorableBitAlarmDefinition storableBitAlarmDefinition;

        protected AlarmInstance(Alarm alarm, AlarmGroupInstance alarmGroup, AlarmSystem system)
        {
            // All three arguments are checked before any property is assigned.
            Guard.ThrowIfArgumentNull(nameof(alarm), alarm);
            Guard.ThrowIfArgumentNull(nameof(alarmGroup), alarmGroup);
            Guard.ThrowIfArgumentNull(nameof(system), system);

            AlarmDefinition = alarm;
            // The class is looked up by the definition's ClassName and may come back null. The
            // guard at the end of the constructor then throws, so an instance never exists without
            // a class.
            Class = system.AlarmClasses.GetValueOrDefault(alarm.ClassName);
            Parent = alarmGroup;
            System = system;

            Guard.ThrowIfReferenceNull("AlarmInstance.Class", Class);
        }

        /// <summary>
		///   Gets the AlarmSystem
		/// </summary>
        internal AlarmSystem System { get; private set; }

        /// <summary>
        ///  Gets the AlarmClass.
        /// </summary>
        internal AlarmClass Class { get; private set; }

        internal Alarm AlarmDefinition { get; private set; }

        /// <summary>
        ///  Gets the AlarmGroup.
        /// </summary>
        internal AlarmGroupInstance Parent { get; private set; }

        /// <summary>
        /// Gets or sets an index distinguishing this cyclic alarm from other version of same alarm.
        /// </summary>
        internal uint Id { get; set; }

        internal IValueChangeCallbackHandler EventVariableHandle { get; private set; }

        internal bool EventValueIsValid { get; private set; }

        public bool MustBeActivatedByValue
        {
            // Yields false until StartAsync has set a valid handle.
            get { return AlarmDefinition != null && !AlarmDefinition.EnableStatusChangeByInterface && EventVariableHandle?.IsValid == true; }
        }

        internal bool Enabled { get; private set; }

        /// <summary>
        /// Creates a new <see cref="AlarmInstance"/> matching the type of a specific <see cref="Alarm"/> definition.
        /// </summary>
        internal static AlarmInstance CreateNewAlarmInstance(Alarm alarm, AlarmGroupInstance alarmGroup, AlarmSystem system)
        {
            // Any type other than Numeric or Bitfield, including one added later, falls back to a
            // bit alarm.
            switch (alarm.Type)
            {
                case AlarmType.Bit:
                    return new BitAlarmInstance(alarm, alarmGroup, system);
                case AlarmType.Numeric:
                    return new ValueAlarmInstance(alarm, alarmGroup, system);
                case AlarmType.Bitfield:
                    return new BitBlockAlarmInstance(alarm, alarmGroup, system);
                default:
                    return new BitAlarmInstance(alarm, alarmGroup, system);
            }
        }

        internal async Task<ActivatedAlarm> CreateUserActivatedAlarmAsync(string alarmElementName = null)
        {
            // Overrides may return null. In that case nothing is registered with the server and
            // null is passed back to the caller.
            var activatedAlarm = await OnCreateCustomActivatedAlarmAsync(alarmElementName).ConfigureAwait(false);

            if (activatedAlarm != null)
                Parent.AlarmServer.ActivatedAlarms.Add(activatedAlarm);

            return activatedAlarm;
        }

		protected virtual Task<ActivatedAlarm> OnCreateCustomActivatedAlarmAsync(string subName)
		{
			// The default ignores the sub-name and builds a single alarm from the definition.
			return CreateNewActivatedAlarmAsync();
		}

		private async Task<ActivatedAlarm> CreateNewActivatedAlarmAsync()
		{
			var alarm = AlarmDefinition;
			Guard.ThrowIfReferenceNull(nameof(alarm), alarm);

			// Every field is copied from the definition except AlarmId, Class and Parent, which
			// come from this instance.
			var newAlarm = new ActivatedAlarm
			{
				AlarmId = Id,
				Name = alarm.Name,
				LowActive = alarm.LowActive,
				LocalizableAlarmName = alarm.NameTextId,
				LocalizableAlarmText = alarm.TextId,
				Priority = alarm.Priority,
				Class = Class,
				Parent = Parent,
				AcknowledgeVariableAcknowledgeFullName = alarm.AcknowledgeVariableFullName,
				AcknowledgeVariableBitNumber = alarm.AcknowledgeVariableBitNumber,
				StateVariableFullName = alarm.StateVariableFullName,
				StateVariableBitNumber = alarm.StateVariableBitNumber,
				AttachedParameters = alarm.AttachedParameters
			};

			// Attaching does not register the alarm in the server's ActivatedAlarms. Both callers
			// of this method do that themselves afterwards.
			AttachToInstance(newAlarm);

			return newAlarm;
		}

		internal Task<T> CreateNewActivatedAlarmFromTypeAsync<T>(AlarmTypeBase alarmType, IAlarmTypeItem alarmTypeItem) where T : ActivatedStructAlarm, new()
		{
			var alarm = AlarmDefinition;
			// Throws when the mode chooses the type item's class and the parent alarm system has
			// no class by that name.
			var thisAlarmClass = alarmType.AlarmClassMode.GetAlarmClassByMode(Class, alarmTypeItem.ClassName);
			Guard.ThrowIfReferenceNull(nameof(thisAlarmClass), thisAlarmClass);

			var alarmTypeParameters = alarmTypeItem.AttachedParameters.ReplaceObjectTextWithLocalizableTextParameter(alarm.TextId);
			var alarmDefinitionParameters = alarm.AttachedParameters.ReplaceObjectTextWithLocalizableTextParameter(alarmTypeItem.TextId);

			// For example, alarm "Motor" and type item "Overheat" give "Motor#Overheat", so each
			// type item gets its own name. StructureAlarmInstance keys its alarms by this name.
			string alarmName = alarm.Name + "#" + alarmTypeItem.Name;

			var newAlarm = new T
			{
				Name = alarmName,
				AlarmName = alarm.Name,
				Class = thisAlarmClass,
				Parent = Parent,
				Priority = alarmType.PriorityMode.GetValueByMode(alarm.Priority, alarmTypeItem.Priority),
				AcknowledgeVariableAcknowledgeFullName = alarmType.AcknowledgeVariableMode.GetStringByMode(alarm.AcknowledgeVariableFullName, alarmTypeItem.AcknowledgeVariableFullName),
				AcknowledgeVariableBitNumber = alarmTypeItem.AcknowledgeVariableBitNumber,
				StateVariableFullName = alarmType.StateVariableMode.GetStringByMode(alarm.StateVariableFullName, alarmTypeItem.StateVariableFullName),
				StateVariableBitNumber = alarmTypeItem.StateVariableBitNumber,
				AttachedRemParameters = alarmType.GetAttachedParametersByMode(alarmDefinitionParameters, alarmTypeParameters).ToArray(),
				LocalizableAlarmName = alarmType.NameMode.GetStringByMode(alarm.NameTextId, alarmTypeItem.NameTextId),
				LocalizableAlarmText = alarmType.TextMode.GetStringByMode(alarm.TextId, alarmTypeItem.TextId)
			};

			AttachToInstance(newAlarm);

			return Task.FromResult(newAlarm);
		}

		internal async Task StartAsync()
		{
			// Without an event variable name no subscription is made and EventVariableHandle stays
			// null. StopAsync checks for that.
			if (!string.IsNullOrEmpty(AlarmDefinition.EventVariableFullName))
			{
				EventVariableHandle = await ValueChangeCallbackHandler.AddStateConnectionAsync(Parent.StateConnectionManager, AlarmDefinition.EventVariableFullName, OnValueChangedAsync).ConfigureAwait(false);

				// An invalid handle is only traced and still kept, so MustBeActivatedByValue stays
				// false for this instance.
				if (!EventVariableHandle.IsValid)
				{
					RuntimeServerAsync<AlarmSystem, AlarmSystemTraceGroups>.TraceSource.WriteLine(DebugTraceLevel.Error, AlarmSystemTraceGroups.Start, "Invalid event variable handle: alarm '" + HierarchicalItemExtension.GetFullName(AlarmDefinition) + "' variable '" + AlarmDefinition.EventVariableFullName + '\'');
				}
			}
		}

		internal Task StopAsync()
		{
			// The returned release task is not awaited, so StopAsync completes before the release
			// does.
			if (EventVariableHandle != null)
				EventVariableHandle.ReleaseConnectionAsync();

			return Task.CompletedTask;
		}

        protected Task<bool> FireVariableEventChangedAsync(long numericValue, uint activationIndex, DateTime timestamp)
        {
            // Forwards false as shouldBeActive and the numeric value in the bitNumber position to
            // the full overload.
            return FireVariableEventChangedAsync(false, activationIndex, numericValue, timestamp);
        }

        protected async Task<bool> FireVariableEventChangedAsync(bool shouldBeActive, uint actIdx, long bitNumber, DateTime timestamp)
        {
            var isActivated = false;
            // Every attached alarm is offered the change, even after one has reported true, so
            // each of them can update its own state.
            foreach (var activatedAlarm in EnumActivatedAlarms())
            {
                if (await activatedAlarm.HandleEventValueChanged(shouldBeActive, actIdx, bitNumber, timestamp).ConfigureAwait(false))
                    isActivated = true;
            }
            return isActivated;
        }

        protected long PreviousValue { get; private set; }

		public Task OnValueChangedAsync(VariableValueChange<long> e)
		{
            RuntimeServerAsync<AlarmSystem, AlarmSystemTraceGroups>.TraceSource.WriteLine(DebugTraceLevel.Verbose, AlarmSystemTraceGroups.NewValues, $"Alarm variable value changed from {e.PreviousValue} to {e.Value}");
            // Last-known values are dropped before the comparison, so they never change
            // PreviousValue or activate anything.
            if (e.Quality.Value == Quality.LastKnown)
            {
                return Task.CompletedTask;
            }

            try
            {
                var firstValidEventValue = false;

                // Work is done only when the value differs from the last one, or while no
                // good-quality value has been seen. Until then even a repeated value is processed
                // again.
                if (!EventValueIsValid || PreviousValue != e.Value)
                {
                    // The first good-quality value sets firstValidEventValue. That lets the state
                    // handler act even if the bit did not change compared with the initial
                    // PreviousValue of 0.
                    if (!EventValueIsValid && e.Quality.Main == MainQuality.Good)
                    {
                        EventValueIsValid = true;
                        firstValidEventValue = true;
                    }

                    long valueAsNumber = e.Value;
                    var timestamp = e.Timestamp;
                    long previousValueAsNumber = PreviousValue;
                    // The activation index is taken once per accepted change and passed to both
                    // the attached alarms and any newly created one.
                    var activationIndex = ActivatedAlarmFactory.GetNextActivationIndex();

                    // PreviousValue is updated before the handler runs, so the next notification
                    // compares against this value even while the handler is still pending.
                    PreviousValue = e.Value;

                    // The handler is started but not awaited. Its failures go through HandleErrors
                    // to the trace source, and the catch below only sees exceptions thrown
                    // synchronously.
                    OnVariableEventStateChangeAsync(valueAsNumber, previousValueAsNumber, timestamp, activationIndex, firstValidEventValue).HandleErrors(RuntimeServerAsync<AlarmSystem, AlarmSystemTraceGroups>.TraceSource);
                }
            }
            catch (Exception)
            {
                RuntimeServerAsync<AlarmSystem, AlarmSystemTraceGroups>.TraceSource.WriteLine(DebugTraceLevel.Error, AlarmSystemTraceGroups.StateChangeHandlerError, "Error while handling event variable change");
            }

            return Task.CompletedTask;
        }

		protected virtual async Task OnVariableEventStateChangeAsync(long value, long previousValue, DateTime timestamp, uint activationIndex, bool firstValidEventValue)
		{
			var isActive = TypeConversion.HasBitSet(value, AlarmDefinition.EventVariableBitNumber);
			var wasActive = TypeConversion.HasBitSet(previousValue, AlarmDefinition.EventVariableBitNumber);

			// A change in other bits of the variable is ignored, unless this is the first valid
			// value.
			if (isActive == wasActive && !firstValidEventValue)
				return;

			// With LowActive set, a cleared bit means the alarm should be active and a set bit
			// means it should not.
			var shouldBeActive = AlarmDefinition.LowActive ? !isActive : isActive;

			// If an attached alarm handled the change, no new alarm is created. Otherwise a new
			// one is created only on a transition to active, and an inactive transition that
			// nobody handled has no effect.
			if (await FireVariableEventChangedAsync(shouldBeActive, activationIndex, value, timestamp).ConfigureAwait(false))
				return;

			if (shouldBeActive)
			{
				var newAlarm = await CreateNewActivatedAlarmAsync().ConfigureAwait(false);
				Parent.AlarmServer.ActivatedAlarms.Add(newAlarm);

				await newAlarm.ActivateAsync(timestamp, activationIndex, firstValidEventValue).ConfigureAwait(false);
			}
		}

        public abstract IEnumerable<ActivatedAlarm> EnumActivatedAlarms();

        public abstract void RemoveFromInstance(ActivatedAlarm actAla);

        internal virtual void AddStatusVariables(ConcurrentDictionary<string, int> statusVariables)
        {
            // TryAdd keeps the first entry when several alarms share a state variable. An existing
            // count is never reset to 0.
            if (!string.IsNullOrEmpty(AlarmDefinition.StateVariableFullName))
                statusVariables.TryAdd(AlarmDefinition.StateVariableFullName, 0);
        }

        internal void Disable(bool disable)
        {
            // Enabled is false until Disable(false) has been called.
            Enabled = !disable;
        }

        internal string GetLocalizedText()
        {
            // Returns null when no language server is available.
            return Parent.AlarmServer.LanguageServer?.GetLocalizedSystemFormat(AlarmDefinition.LocalizableText);
        }

		internal string GetLocalizedName()
		{
			return Parent.AlarmServer.LanguageServer?.GetLocalizedSystemFormat(AlarmDefinition.LocalizableName);
		}

		public StorableBitAlarmDefinition GetStorableAlarmDefinition()
        {
            return storableBitAlarmDefinition = storableBitAlarmDefinition ?? new StorableBitAlarmDefinition
                {
                    ClassDefinition = Parent.AlarmServer.GetStorableClassDefinition(Class),
                    GroupDefinition = Parent.GetStorableAlarmGroupDefinition(),
                    Name = AlarmDefinition.Name,
                    BitNumber = Convert.ToInt16(AlarmDefinition.EventVariableBitNumber),
                    Priority = AlarmDefinition.Priority,
                    LocalizedName = GetLocalizedName(),
                    LocalizedText = GetLocalizedText(),
                    LowActive = AlarmDefinition.LowActive
                };
        }

        public virtual void AttachToInstance(ActivatedAlarm actAla)
        {
            actAla.Attach(this);
        }
    }
}
