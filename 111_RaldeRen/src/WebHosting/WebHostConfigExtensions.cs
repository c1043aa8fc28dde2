/*
 * Maps a web host config onto its info record, setting IsSecure whenever a certificate thumbprint
 * exists.
 */
namespace RaldeRen.WebHosting;
internal static class WebHostConfigExtensions
{
    public static WebHostInfo ToWebHostInfo(this WebHostConfig config)
    {
        return new()
        {
            Directory = config.Directory,
            Port = config.Port,
            Owner = config.Owner,
            IsSecure = config.CertificateThumbprint != null
        };
    }
}
