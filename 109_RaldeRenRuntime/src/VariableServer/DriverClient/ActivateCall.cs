/*
 * Activation request objects passed to the driver: a single item addressed by item, member and
 * array indexes, a structure addressed by a server handle plus member handles, and a batch that
 * wraps other activation data. Each class reports a fixed CommandType, so a receiver can tell the
 * request shapes apart by Type alone.
 */
namespace RaldeRen.Runtime.VariableServer.DriverClient
{
    using RaldeRen.Driver;

    public class ActivateSingle : IActivateSingle
    {
        public ActivateSingle()
        {
            // Both indexes start at -1 rather than 0, so a new instance does not point at item or
            // member 0 until a caller assigns them.
            this.Item = -1;
            this.Member = -1;
        }

        public int[] ArrayIndexes { get; set; }

        public int Item { get; set; }

        public int Member { get; set; }

        public CommandType Type
        {
            get { return (CommandType.Single); }
        }
    }

    public class ActivateStruct : IActivateStruct
    {
        /// <summary>
        /// The handles are fixed at construction and have private setters, so a structure
        /// activation cannot be re-pointed after it is created.
        /// </summary>
        internal ActivateStruct(int serverHandle, int[] serverMemberHandles)
        {
            this.ServerHandle = serverHandle;
            this.ServerMemberHandles = serverMemberHandles;
        }

        public int ServerHandle { get; private set; }

        public int[] ServerMemberHandles { get; private set; }

        public CommandType Type
        {
            get { return (CommandType.Struct); }
        }
    }

    public class MultiActivate : IMultiActivate
    {
        public MultiActivate()
        {
            this.Values = null;
        }

        public CommandType Type
        {
            get { return (CommandType.Multi); }
        }

        public IActivationData[] Values { get; set; }
    }
}
