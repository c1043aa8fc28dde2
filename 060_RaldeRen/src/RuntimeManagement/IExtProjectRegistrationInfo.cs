/*
 * Extends project registration with HTTP and HTTPS ports, a certificate thumbprint, an executable
 * path and single-server settings; host handling and UI type are read-only.
 */
namespace RaldeRen.RuntimeManagement;

public interface IExtProjectRegistrationInfo : IProjectRegistrationInfo
{
    bool RunSingleAsClientServer { get; set; }

    int HttpPort { get; set; }

    int HttpsPort { get; set; }

    string HttpCertificateThumbprint { get; set; }

    ProjectHostHandling HostHandling { get; }

    string ExecutablePath { get; set; }

    string UserInterfaceType { get; }

    bool IsSingleServerProject { get; }
}
