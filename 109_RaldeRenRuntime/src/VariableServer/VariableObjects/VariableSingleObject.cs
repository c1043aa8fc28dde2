/*
 * Ties a plain, unstructured variable from the project file to its data channel and group. Most
 * properties read straight from the definition. An address change goes to the channel first and
 * updates the stored PLC address only when the channel accepts it. The starting quality depends on
 * the channel: Good and Visited for an internal channel, Bad otherwise.
 */
namespace RaldeRen.Runtime.VariableServer.VariableObjects
{
    using System;
    using System.Threading.Tasks;
    using RaldeRen.Async;
    using ProjectFileModel;

    /// <summary>
    /// Represents a variable configured in the RaldeRen Project File.
    /// </summary>
    /// <remarks>This class is thread safe.</remarks>
    internal class VariableSingleObject : VariableObject<Variable, Channel>,
        IVariableObjectInstance
    {
        /// <summary>
        /// Lazy creates the lock only when WriterLock is first read. Its default thread-safe mode
        /// makes sure concurrent first readers all get the same instance.
        /// </summary>
        private readonly Lazy<AsyncLock> writerLock = new Lazy<AsyncLock>();

        public VariableSingleObject(Variable variableDefinition, DataChannelObject channel, VariableGroup group)
            : base(variableDefinition)
        {
            this.Channel = channel;
            this.Group = group;
        }

        public override DataItemType ObjectType
        {
            get { return DataItemType.Default; }
        }

        public bool SetDefaultValueOnStartup
        {
            // Both flags must be set. For example, SendOnStartup true with InsertIntoVariable
            // false gives false.
            get { return this.Definition.SendOnStartup && this.Definition.InsertIntoVariable; }
        }

        public override string Name
        {
            get { return this.Definition.Key; }
        }

        public bool WorksInternal
        {
            // The variable counts as internal when it is defined internal, has no channel, or uses
            // an internal channel. The null check on Channel comes before its Definition is read.
            get { return this.IsDefinedInternal || this.Channel == null || this.Channel.Definition.IsInternChannel; }
        }

        public bool Enabled
        {
            get { return this.Definition.Enabled; }
        }

        public AccessRight Access
        {
            get { return this.Definition.AccessRight; }
        }

        public bool UseDefaultValueOnError
        {
            get { return this.Definition.InsertIntoVariable && this.Definition.SendOnCancel; }
        }

        public bool IsDefinedInternal
        {
            // Either definition flag alone is enough to make the variable count as internal.
            get { return this.Definition.IsDefinedInternal || this.Definition.ClientIntern; }
        }

        public string AccessPath
        {
            get { return this.Definition.AccessPath; }
        }

        public DataChannelObject Channel { get; }

        public Task InitializeAsync(ILocalizationValuesService localizationValuesService)
        {
            return this.InitializeAsync(this.Channel.Definition.IsInternChannel ? Runtime.Quality.Good | Runtime.Quality.Visited : Runtime.Quality.Bad,
                localizationValuesService);
        }

        public VariableGroup Group { get; }

        protected override void OnAddressChanged(string address)
        {
            // The definition is updated before the base notification runs, so PlcAddress already
            // returns the new value during that notification.
            this.Definition.PLCAddress = address;
            base.OnAddressChanged(address);
        }

        public override string PlcAddress => this.Definition.PLCAddress;

        protected override IVariableObjectInstance GetVariableObjectInstance()
        {
            return this;
        }

        public async Task<bool> ChangeAddressAsync(string address)
        {
            // When the channel rejects the address, the definition keeps its old PLC address and
            // false is returned.
            if (!await this.Channel.ChangeVariableAddressAsync(this.ServerHandle, address).ConfigureAwait(false))
            {
                return false;
            }

            this.Definition.PLCAddress = address;
            return true;
        }

        public AsyncLock WriterLock
        {
            get { return this.writerLock.Value; }
        }
    }
}
