/*
 * Read-only view of the communication part of ServerManagerSettings, read afresh on each access.
 * It falls back to TCP and SSL off, Constants.DefaultTcpPort, SSL port 7200 and no certificate
 * name when settings or Communication is null.
 */
using RaldeRen.Communication;

namespace RaldeRen.RuntimeManagement
{
    public class TcpCommunicationConfig
    {
        private ServerManagerSettings? settings;

        public TcpCommunicationConfig(ServerManagerSettings? settings)
        {
            this.settings = settings;
        }

        public bool TcpEnabled => settings?.Communication?.TcpEnabled ?? false;

        public int Port => settings?.Communication?.Port ?? Constants.DefaultTcpPort;

        public bool SslEnabled => settings?.Communication?.SslEnabled ?? false;

        public int SslPort => settings?.Communication?.SslPort ?? 7200;

        public string? SslCertFileName => settings?.Communication?.SslCertFileName;

        public void SetSettings(ServerManagerSettings? value)
        {
            settings = value;
        }
    }
}
