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

        public Task<bool> FireChangeEventsAsync(Guid writtenBy)
            => ((IVariableValueObject)this.Variable).FireChangeEventsAsync(writtenBy, this.ChangeSource, this.WriterHandles);
    }
}
