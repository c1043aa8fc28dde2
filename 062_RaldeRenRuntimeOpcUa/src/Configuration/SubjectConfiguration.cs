/*
 * Holds six subject fields, from CommonName to Country, as independent strings that stay null
 * until set; their Order values step by six from 13 to 43.
 */
namespace RaldeRen.Runtime.OpcUa.Configuration
{
    using NetCommands;
    public class SubjectConfiguration
    {
        [Order(13)]
        public string CommonName { get; set; }

        [Order(19)]
        public string Organization { get; set; }

        [Order(25)]
        public string OrganizationUnit { get; set; }

        [Order(31)]
        public string Locality { get; set; }

        [Order(37)]
        public string State { get; set; }

        [Order(43)]
        public string Country { get; set; }
    }
}
