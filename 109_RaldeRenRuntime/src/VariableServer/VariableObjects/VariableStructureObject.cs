/*
 * Represents a top-level structured variable. It binds the variable definition and its structure
 * definition to a channel and a group. It sits at the root of the structure tree: it adds nothing
 * to structured names and reports offset 0 or -1. Sub-objects walk up to it to get the owning
 * variable instance. Address changes and initial quality follow the same rules as the single
 * variable: the channel must accept a new address, and an internal channel starts Good and
 * Visited, other channels Bad.
 */
namespace RaldeRen.Runtime.VariableServer.VariableObjects
{
    using System;
    using System.Text;
    using System.Threading.Tasks;
    using ProjectFileModel;
    using Runtime.Internals;
    using RaldeRen.Async;

    /// <summary>
    /// Represents a structured variable configured in the RaldeRen Project File.
    /// </summary>
    /// <remarks>This class is thread safe.</remarks>
    internal class VariableStructureObject : StructureObjectBase<Variable, Channel>,
        IVariableObjectInstance
    {
        /// <summary>
        /// Created on first access to WriterLock. Lazy's default mode gives every thread the same
        /// instance.
        /// </summary>
        private readonly Lazy<AsyncLock> writerLock = new Lazy<AsyncLock>();

        public VariableStructureObject(Variable variable, Structure structureDefinition,
            DataChannelObject channel, VariableGroup group)
            : base(structureDefinition, variable)
        {
            this.Channel = channel;
            this.Group = group;
        }

        public bool UseDefaultValueOnError
        {
            get { return this.Definition.InsertIntoVariable && this.Definition.SendOnCancel; }
        }

        public bool SetDefaultValueOnStartup
        {
            get { return this.Definition.SendOnStartup && this.Definition.InsertIntoVariable; }
        }

        public AccessRight Access
        {
            get { return this.Definition.AccessRight; }
        }

        public string AccessPath
        {
            get { return this.Definition.AccessPath; }
        }

        public DataChannelObject Channel { get; }

        public bool IsDefinedInternal
        {
            get { return this.Definition.IsDefinedInternal || this.Definition.ClientIntern; }
        }

        public override string PlcAddress => this.Definition.PLCAddress;

        public override string Name
        {
            get { return this.Definition.Key; }
        }

        public bool Enabled
        {
            get { return this.Definition.Enabled; }
        }

        public override Int32 Offset
        {
            get
            {
                // At the root, an ordered structure reports offset 0. An unordered structure
                // reports -1, the same marker that sub-members use when there is no offset
                // ordering.
                Boolean orderByOffset = this.StructureDefinition.OrderByOffset;
                if (!orderByOffset)
                {
                    return -1;
                }
                return 0;
            }
        }

        public override StringBuilder BuildStructuredName(StringBuilder builder)
        {
            // The root adds nothing to the structured name. Sub-objects call their parent first
            // and then append ".Key", so a path such as ".A.B" starts at the first member, not at
            // the variable name.
            return builder;
        }

        protected override IVariableObjectInstance GetVariableObjectInstance()
        {
            return this;
        }

        public async Task InitializeAsync(ILocalizationValuesService localizationValuesService)
        {
            await this.InitializeAsync(this.Channel.Definition.IsInternChannel ? Runtime.Quality.Good | Runtime.Quality.Visited : Runtime.Quality.Bad,
                localizationValuesService).ConfigureAwait(false);
        }

        public VariableGroup Group { get; }

        protected override void OnAddressChanged(String address)
        {
            this.Definition.PLCAddress = address;
            base.OnAddressChanged(address);
        }

        public void SetDirtyFlag(UInt16 qualityValue, DateTime dtTime)
        {
            // The 16-bit quality is widened to UInt32 before the cast to DataQuality, so its bits
            // pass through unchanged. The timestamp and quality then go to UpdateValueInfos
            // together.
            this.UpdateValueInfos(dtTime, (DataQuality)((UInt32)qualityValue));
        }

        public async Task<Boolean> ChangeAddressAsync(String address)
        {
            // When the channel rejects the address, the definition is left as it was.
            if (!await this.Channel.ChangeVariableAddressAsync(this.ServerHandle, address).ConfigureAwait(false))
            {
                return false;
            }

            this.Definition.PLCAddress = address;
            return true;
        }

        public bool WorksInternal
        {
            // The null check on Channel happens before Channel.Definition is read.
            get { return this.IsDefinedInternal || this.Channel == null || this.Channel.Definition.IsInternChannel; }
        }

        public AsyncLock WriterLock
        {
            get { return this.writerLock.Value; }
        }
    }
}
