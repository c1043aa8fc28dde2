/*
 * Holds the network channel options for the server manager and its UI. Each nullable backing field
 * acts as a cache: the first get reads the application settings through helper extensions and
 * falls back to the given default, which is true for the two enabled flags and false for
 * unauthorized channel access. It then stores the result, and a set replaces the cached value, so
 * configuration is not read again.
 */
using System.Configuration;
using RaldeRen.Communication;
using RaldeRen.Runtime.Shared;

#nullable enable

namespace RaldeRen.RuntimeManagement
{
    // for Server manager and server manager UI:
    public class Communication
    {
        private bool? isSslEnabled;
        private bool? isTcpEnabled;
        private int? tcpPort;
        private int? sslPort;
        private string? sslCertFileName;
        private bool? isUnauthorizedChannelAccessEnabled;

        public int Port
        {
            get
            {
                // Example: with no setting present, the first read stores Constants.DefaultTcpPort
                // in tcpPort and every later read returns that field; assigning Port afterwards
                // wins over configuration.
                return tcpPort ??= ConfigurationManager.AppSettings.GetValueOrDefault<Communication>(Constants.DefaultTcpPort);
            }
            set
            {
                tcpPort = value;
            }
        }

        public string? SslCertFileName
        {
            get
            {
                return sslCertFileName ??= ConfigurationManager.AppSettings.GetValueOrDefault<Communication>("ServerManger.cert");
            }
            set
            {
                sslCertFileName = value;
            }
        }

        public bool SslEnabled
        {
            get
            {
                return isSslEnabled ??= ConfigurationManager.AppSettings.GetValueOrTrue<Communication>();
            }
            set
            {
                isSslEnabled = value;
            }
        }

        public int SslPort
        {
            get
            {
                return sslPort ??= ConfigurationManager.AppSettings.GetValueOrDefault<Communication>(Constants.DefaultSslPort);
            }
            set
            {
                sslPort = value;
            }
        }

        public bool TcpEnabled
        {
            get
            {
                return isTcpEnabled ??= ConfigurationManager.AppSettings.GetValueOrTrue<Communication>();
            }
            set
            {
                isTcpEnabled = value;
            }
        }

        public bool UnauthorizedChannelAccessEnabled 
        {
            get
            {
                return isUnauthorizedChannelAccessEnabled ??= ConfigurationManager.AppSettings.GetValueOrFalse<Communication>();
            }
            set
            {
                isUnauthorizedChannelAccessEnabled = value;
            }
        }

        /// <summary>
        /// Not backed by configuration: starts as true and changes only through the setter.
        /// </summary>
        public bool NamedPipesEnabled { get; set; } = true;
    }
}
