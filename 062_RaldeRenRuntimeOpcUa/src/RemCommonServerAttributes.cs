using RaldeRen.NetCommands;

namespace RaldeRen.Runtime.OpcUa
{
    /// <summary>
    /// All common server attributes available in remoting.
    /// </summary>
    public class RemCommonServerAttributes
    {
        /// <summary>
        /// Common name.
        /// </summary>
        [Order(13)]
        public string CommonName { get; set; }

        /// <summary>
        /// Organization name.
        /// </summary>
        [Order(22)]
        public string Organization { get; set; }

        /// <summary>
        /// Organization unit name.
        /// </summary>
        [Order(28)]
        public string OrganizationUnit { get; set; }

        /// <summary>
        /// Locality.
        /// </summary>
        [Order(34)]
        public string Locality { get; set; }

        /// <summary>
        /// State.
        /// </summary>
        [Order(40)]
        public string State { get; set; }

        /// <summary>
        /// Country.
        /// </summary>
        [Order(49)]
        public string Country { get; set; }

        /// <summary>
        /// Value indicating whether the simple structures should be used.
        /// </summary>
        [Order(55)]
        public bool UseSimpleStructures { get; set; }

        /// <summary>
        /// Value indicating whether the complex structures should be used.
        /// </summary>
        [Order(61)]
        public bool UseComplexStructures { get; set; }

        /// <summary>
        /// Value indicating whether the depreciated policies should be allowed.
        /// </summary>
        [Order(67)]
        public bool AllowDepreciatedPolicies { get; set; }

        /// <summary>
        /// Value indicating whether the new certificates should be always accepted.
        /// </summary>
        [Order(73)]
        public bool AlwaysTrustNewCertificates { get; set; }
    }
}
