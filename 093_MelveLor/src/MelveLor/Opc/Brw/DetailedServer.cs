namespace MelveLor.Opc.Brw
{
    /// <summary>
    /// The OPC server the user picked in the server selection dialog.
    /// </summary>
    public class DetailedServer
    {
        public DetailedServer(string progId, string description)
        {
            ProgID = progId;
            Description = description;
        }

        public string ProgID { get; private set; }

        public string Description { get; private set; }
    }
}
