/*
 * Groups four independent boolean switches for server behaviour, all false on a new instance;
 * their Order values rise by six, from 13 to 31.
 */
namespace RaldeRen.Runtime.OpcUa.Configuration
{
    using NetCommands;

    public class ServerBehaviour
    {
        [Order(13)]
        public bool UseSimpleStructures { get; set; }

        [Order(19)]
        public bool UseComplexStructures { get; set; }

        [Order(25)]
        public bool AllowDepreciatedPolicies { get; set; }

        [Order(31)]
        public bool AlwaysTrustNewCertificates { get; set; }
    }
}
