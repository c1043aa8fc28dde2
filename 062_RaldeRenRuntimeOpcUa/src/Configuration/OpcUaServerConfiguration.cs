/*
 * Holds an OPC UA server's configuration as a mutable data object whose properties carry Order
 * attributes from RaldeRen.NetCommands. The three list properties are backed by private fields
 * that stay null until first read.
 */
using System.Collections.Generic;
using RaldeRen.NetCommands;

namespace RaldeRen.Runtime.OpcUa.Configuration
{
    public class OpcUaServerConfiguration
    {
        private List<OpcUaEndpoint> endpoints;
        private List<SecurityPolicy> securityPolicies;
        private List<UserTokenPolicy> userTokenPolicies;
        [Order(37)]
        public OpcUaServerSettings Settings { get; set; } = new OpcUaServerSettings();
        [Order(18)]
        public SubjectConfiguration SubjectConfiguration { get; set; }
        [Order(21)]
        public ServerBehaviour ServerBehaviour { get; set; }
        [Order(24)]
        public IList<OpcUaEndpoint> Endpoints { get => endpoints ?? (endpoints = new List<OpcUaEndpoint>()); set => endpoints = new List<OpcUaEndpoint>(value); }
        [Order(31)]
        public bool AlwaysTrustNewCertificates { get; set; }
        [Order(34)]
        public string DiscoveryUrl { get; set; }
        [Order(40)]
        public IList<SecurityPolicy> SecurityPolicies { get => securityPolicies ?? (securityPolicies = new List<SecurityPolicy>()); set => securityPolicies = new List<SecurityPolicy>(value); }
        [Order(47)]
        public IList<UserTokenPolicy> UserTokenPolicies { get => userTokenPolicies ?? (userTokenPolicies = new List<UserTokenPolicy>()); set => userTokenPolicies = new List<UserTokenPolicy>(value); }
    }
}
