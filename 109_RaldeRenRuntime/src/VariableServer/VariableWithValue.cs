using RaldeRen.RemoteService;
namespace RaldeRen.Runtime.VariableServer
{
    using System;
    using System.Threading.Tasks;

    using RaldeRen.Runtime.VariableServer.VariableObjects;

    /// <summary>
    /// A variable together with the process value a client writes to it: the driver write is built
    /// from it, and once written its variable fires the change events for the writers.
    /// </summary>
    public sealed class VariableWithValue
    {
        public IVariableObject Variable { get; set; }

        public object Value { get; set; }

        public RemChangeSources ChangeSource { get; set; }

        public bool Succeeded { get; set; }

        public uint[] WriterHandles { get; set; }

        /// <summary>Puts the written value into the variable's cache.</summary>
        public bool ExecuteWriteToCache()
            => this.Variable.ValueInstance.SetValueToCache(this.Value, this.Variable.AddressInfo, this.ChangeSource);

        public Task<bool> FireChangeEventsAsync(Guid writtenBy)
            => this.Variable.ValueInstance.FireChangeEventsAsync(writtenBy, this.ChangeSource, this.WriterHandles);
    }
}
