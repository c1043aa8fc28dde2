/*
 * URN constants that identify the applications of the system: project and OPC UA servers, runtime,
 * web, desktop and OPC UA clients, the web server, server manager parts and IDE parts. Each value
 * is a "urn:" string that parses as an absolute URI, so it can be used as the Uri of an
 * AuthorizeAttribute, which parses that string and compares it with a caller's client URI. Because
 * these are const fields, their values are compiled into every assembly that uses them, so
 * changing a value means rebuilding those callers too.
 */
namespace RaldeRen.Communication.Authorization
{
    /// <summary>
    /// Defines all known application identifiers.
    /// </summary>
    public static class ApplicationIdentifiers
    {
        /// <summary>
        /// Referes to the Project or Service Hub server.
        /// </summary>
        public const string ProjectServer = "urn:TORREREL:SybeRen:Server:Project";

        public const string OpcUaServer = "urn:TORREREL:SybeRen:Server:opcua";

        public const string RuntimeSystem = "urn:TORREREL:SybeRen:Client:RuntimeSystem";

        public const string WebGateway = "urn:TORREREL:SybeRen:Client:WebGateway";

        public const string WebServices = "urn:TORREREL:SybeRen:Client:WebServices";

        /// <summary>
        /// Refers to the kestrel webserver which serves our angular ui controls.
        /// </summary>
        public const string WebServer = "urn:TORREREL:SybeRen:WebServer";

        public const string WebClient = "urn:TORREREL:SybeRen:Client:Web";

        public const string WpfClient = "urn:TORREREL:SybeRen:Client:Wpf";

        public const string WinFormsClient = "urn:TORREREL:SybeRen:Client:WinForms";

        public const string OpcUaProjectClient = "urn:TORREREL:SybeRen:Client:opcua";

        public const string ServerManagerUI = "urn:TORREREL:SybeRen:ServerManager:UI";

        public const string ServerManagerControlling = "urn:TORREREL:SybeRen:ServerManager:Controlling";

        public const string IDEReg = "urn:TORREREL:SybeRen:IDE:Registration";

        public const string IDE = "urn:TORREREL:SybeRen:IDE:DeviceManager";

        public const string ServerManager = "urn:TORREREL:SybeRen:ServerManager";
    }
}
