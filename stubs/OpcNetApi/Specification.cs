// Stand-in for the OPC Foundation .NET API (OpcNetApi.dll), written from its callers in 093:
// the descriptor of an OPC specification, naming the COM component category of its servers.
namespace Opc
{
    public struct Specification
    {
        public Specification(string id, string description)
        {
            ID = id;
            Description = description;
        }

        /// <summary>
        /// The COM component category id of the servers of this specification.
        /// </summary>
        public string ID { get; }

        public string Description { get; }

        /// <summary>
        /// OPC Data Access 2.0 (component category CATID_OPCDAServer20).
        /// </summary>
        public static readonly Specification COM_DA_20 = new Specification("63D5F432-CFE4-11D1-B2C8-0060083BA1FB", "Data Access 2.0");
    }
}
