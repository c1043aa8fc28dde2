namespace RaldeRen.Security
{
    /// <summary>
    /// Defines OIDs (object identifier) string constants: https://msdn.microsoft.com/en-us/library/windows/desktop/bb540809(v=vs.85).aspx.
    /// </summary>
    public static class Oids
    {
        /// <summary>
        /// Allows encrypted data exchange using SSL.
        /// </summary>
        public const string serverAuth = "1.3.6.1.5.5.7.3.1";

        /// <summary>
        /// IPSec endpoint security (Key Management). Allow IKE negotiations (ISAKMP/Oakley[Internet Security Association and Key Management Protocol]).
        /// </summary>
        public const string ipsecEndSystem = "1.3.6.1.5.5.7.3.5";

        /// <summary>
        /// IPSec user.
        /// </summary>
        public const string ipsecUser = "1.3.6.1.5.5.7.3.7";

        /// <summary>
        /// Server can be used as a Simple Certificate Validation Protocol (SCVP) Server to provide certificate validation service. See Server-Based Certificate Validation Protocol (RFC 5055).
        /// </summary>
        public const string scvpServer = "1.3.6.1.5.5.7.3.15";
    }
}
