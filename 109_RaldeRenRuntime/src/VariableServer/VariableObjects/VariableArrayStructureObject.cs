/*
 * Represents a variable whose value is an array or structure, bound to a data channel and a
 * variable group. Most members read directly from the Variable definition. An address change goes
 * through the channel before the definition is updated, and writers share one lazily created lock.
 */
using System;
using System.Text;
using System.Threading.Tasks;
using RaldeRen.Async;

using RaldeRen.ProjectFileModel;
using RaldeRen.ProjectFileModel.Internals;
using RaldeRen.Runtime.Internals;

namespace RaldeRen.Runtime.VariableServer.VariableObjects
{
	/// <summary>
	/// Array or Structure
	/// </summary>
	internal class VariableArrayStructureObject : ArrayStructureObjectBase<Variable,Channel>, IVariableObjectInstance
	{
		/// <summary>
		/// Created on the first read of WriterLock, so an object that is never written never
		/// allocates a lock.
		/// </summary>
		private readonly Lazy<AsyncLock> writerLock = new Lazy<AsyncLock>();
		public VariableArrayStructureObject(Variable variable, Structure structureDefinition, DataChannelObject channel, VariableGroup group) : base(variable, structureDefinition)
		{
			Channel = channel;
			Group = group;
		}

		public override DataItemType ObjectType =>  DataItemType.Structure;

        public override string Name => Definition.Key;
		public override StringBuilder BuildStructuredName(StringBuilder builder) => builder;

		public string AccessPath => Definition.AccessPath;
        public override string PlcAddress => Definition.PLCAddress;
        protected override IVariableObjectInstance GetVariableObjectInstance() => this;

        /// <summary>
        /// The initial quality is Internal when the channel is an internal one, otherwise Bad.
        /// </summary>
        public Task InitializeAsync(ILocalizationValuesService localizationValuesService) => InitializeAsync(Channel.Definition.IsInternChannel ? Runtime.Quality.Internal : Runtime.Quality.Bad, localizationValuesService);

        public AccessRight Access => Definition.AccessRight;

		/// <summary>
		/// Both flags must be set; for example, SendOnCancel without InsertIntoVariable yields
		/// false.
		/// </summary>
		public bool UseDefaultValueOnError => Definition.InsertIntoVariable && Definition.SendOnCancel;
		public bool SetDefaultValueOnStartup => Definition.SendOnStartup && Definition.InsertIntoVariable;

		public VariableGroup Group { get; }

		public async Task<bool> ChangeAddressAsync(string address)
		{
			// The channel is asked first; if it refuses, the definition keeps its old address, so
			// the definition never names an address the channel rejected.
			if (!await Channel.ChangeVariableAddressAsync(ServerHandle, address).ConfigureAwait(false))
				return false;

			Definition.PLCAddress = address;
			return true;
		}

        public DataChannelObject Channel { get; }

        public bool IsDefinedInternal => Definition.IsDefinedInternal || Definition.ClientIntern;

        public bool Enabled => Definition.Enabled;

        /// <summary>
        /// True when the definition is internal, when no channel is attached, or when the channel
        /// itself is internal.
        /// </summary>
        public bool WorksInternal => IsDefinedInternal || Channel == null || Channel.Definition.IsInternChannel;

        public AsyncLock WriterLock => writerLock.Value;
    }
}
