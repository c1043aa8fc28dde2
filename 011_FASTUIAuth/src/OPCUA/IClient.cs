namespace FAST.UI.Auth.OPCUA
{
    public interface IClient
    {
        /// <summary>
        /// Check the connectivity to the PLC. If the connection is not established, try to reconnect it in a blocking way
        /// </summary>
        /// <returns>true is the connection to the PLC is established, false otherwise</returns>
        bool CheckOpcUaConnection();

        /// <summary>
        /// Returns a LoginResults rather than a bool, so a failure still carries the rights and
        /// security flags.
        /// </summary>
        LoginResults Authenticate(string userName, string password, string domain);
        LoginResults CheckPLCSettings();
    }
}
