/*
 * Keeps one variable group in step with its control variable, whose long value is read as
 * ControlVariableValues flags. InitializeAsync subscribes to that variable through the base
 * handler, and each change then arrives at OnValueChangedAsync. That method swaps the stored
 * control word under controlLock and works out which bits changed. Changes to the Disabled or
 * Activated bits are passed to the channel manager as the group's new activation state. Newly set
 * ReadValues or WriteValues bits act as one-shot commands on the attached variables: once carried
 * out, they are cleared and the cleaned word is written back.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RaldeRen.Diagnostics;
using RaldeRen.ProjectFileModel;
using RaldeRen.Runtime.VariableServer.VariableObjects;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.Internals;


namespace RaldeRen.Runtime.VariableServer
{
    public class VariableGroupActivation : ValueChangeCallbackHandler<long>
    {
        private readonly ChannelManager channelManager;
        private readonly VariableGroup variableGroup;

        /// <summary>
        /// The last control word received; every read and write of it happens under controlLock.
        /// </summary>
        private ControlVariableValues currentControlValue;

        // variables used for activation
        private readonly List<IVariableObjectInstance> variableInstances = new List<IVariableObjectInstance>();


        public VariableGroupActivation(VariableGroup grp, ChannelManager channelManager)
            : base(channelManager.VariableServer.VariableConnectionManager)
        {
            this.variableGroup = grp;
            this.channelManager = channelManager;
        }


        /// <summary>
        /// Until this subscription exists no control changes arrive, so the activation and access
        /// properties reflect only the default control word.
        /// </summary>
        public Task InitializeAsync()
        {
            return  AddConnectionAsync(this.variableGroup.ControlVariableFullName);
        }

        /// <summary>
        /// Disabled overrides EnableWrite, so a disabled group never reports write access.
        /// </summary>
        public bool CanWrite
        {
            get
            {
                lock(controlLock)
                	return this.currentControlValue.HasFlag(ControlVariableValues.EnableWrite)
                	   && !this.currentControlValue.HasFlag(ControlVariableValues.Disabled);
            }
        }

        public bool Disabled
        {
            get
            {
                lock(controlLock)
                	return this.currentControlValue.HasFlag(ControlVariableValues.Disabled);
            }
        }

        public bool IsActive
        {
            get
            {
                lock(controlLock)
                	return this.currentControlValue.HasFlag(ControlVariableValues.Activated)
                	   && !this.currentControlValue.HasFlag(ControlVariableValues.Disabled);
            }
        }

        public string Name
        {
            get { return this.variableGroup.Name; }
        }

        /// <summary>
        /// Only instances that accept this group as their control group are kept, so later bulk
        /// reads and writes touch just those.
        /// </summary>
        public void AttachVariable(IVariableObjectInstance variableInstance)
        {
            if (variableInstance.SetControlGroup(this))
                this.variableInstances.Add(variableInstance);
        }
        
        private readonly object controlLock = new object();

        public override async Task OnValueChangedAsync(VariableValueChange<long> args)
        {
            ControlVariableValues newControlValue = (ControlVariableValues)args.Value;

            ControlVariableValues oldControlValue;
            lock (controlLock)
            {
                oldControlValue = this.currentControlValue;
            	this.currentControlValue = newControlValue;
            }

            // XOR keeps exactly the bits that changed. For example, old Activated|EnableWrite and
            // new EnableWrite leave only Activated, so only the activation branch runs.
            var diff = oldControlValue ^ newControlValue;

            // Both branches pass IsActive as computed from the new word, so each reports the
            // resulting state. If both bits change at once, the channel manager is called twice
            // with the same value.
            if (diff.HasFlag(ControlVariableValues.Disabled))
            {
              	await this.channelManager
                    .ChangeSingleGroupActivationAsync(this.Name, this.IsActive)
                    .ConfigureAwait(false);
            }
            
            if (diff.HasFlag(ControlVariableValues.Activated))
            {
                await this.channelManager
                	.ChangeSingleGroupActivationAsync(this.Name, this.IsActive)
                	.ConfigureAwait(false);
            }

            // known limitation: If change from read to write or write to read and change arrives during the
            // time the task runs, the change request is ignored 
            var (readWriteDone, newControlValueToSet) = await this.ReadWriteControlValues(diff, newControlValue).ConfigureAwait(false);
            // Clearing the handled command bits and storing the result locally before writing it
            // back with System as the source means a request is not carried out again.
            if (readWriteDone)
            {
                lock (controlLock)
                {
                    this.currentControlValue = newControlValueToSet;
                }

                await SetValueAsync((long)newControlValueToSet, RemChangeSources.System).ConfigureAwait(false);
            }
        }


        /// <summary>
        /// A command bit is handled only when it has just turned on, that is, when it is both in
        /// diff and set in newControlValue. Returns whether anything ran, together with
        /// newControlValue minus the handled bits.
        /// </summary>
        internal async Task<(bool readWriteDone, ControlVariableValues newControlValue)> ReadWriteControlValues(ControlVariableValues diff, ControlVariableValues newControlValue)
        {
            bool readWriteDone = false;

            // Pushes the current value of every attached instance to the connection manager in a
            // single batch.
            if (diff.HasFlag(ControlVariableValues.WriteValues) && newControlValue.HasFlag(ControlVariableValues.WriteValues))
            {
                await this.channelManager.VariableServer.VariableConnectionManager
                	.WriteValuesAsync(this.variableInstances.Select(vi => 
                	    new RemValueHandle { ChangeSource = RemChangeSources.System, Value = vi.Value, VariableHandle = vi.VariableHandle}
                	).ToArray()).ConfigureAwait(false);

                newControlValue = newControlValue & ~ControlVariableValues.WriteValues;
                readWriteDone = true;
            }

            if (diff.HasFlag(ControlVariableValues.ReadValues) && newControlValue.HasFlag(ControlVariableValues.ReadValues))
            {
                // Only instances that allow reading from their channel take part, grouped by
                // channel so each channel receives its own set of value instances.
                var writeVars = (from vo in this.variableInstances where vo.IsReadFromChannelAllowed
                                group vo.ValueInstance
                                by vo.Channel into g
                                select g).ToArray();
                await this.channelManager.ReadVariableValuesAsync(writeVars);
                newControlValue = newControlValue & ~ControlVariableValues.ReadValues;

                readWriteDone = true;
            }
            
            return (readWriteDone, newControlValue);
        }
    }
}
