// Stand-in for the application classes of UnifiedAutomation.UaBase (Unified Automation OPC UA .NET
// SDK, not available here): the application instance, its configuration, the licence manager
// and platform helpers, with the members 013's OPCUAService and client call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnifiedAutomation.UaBase
{
    /// <summary>
    /// The SDK's licence store. Licences are embedded resources of the calling assembly; the
    /// stand-in cannot verify any licence, so every one counts as not valid and the SDK runs as
    /// a trial, as it does without licences.
    /// </summary>
    public static class ApplicationLicenseManager
    {
        private static readonly List<string> s_presentedLicenses = new List<string>();

        public static void AddProcessLicenses(Assembly assembly, string resourceName)
        {
            foreach (string name in assembly.GetManifestResourceNames())
            {
                if (name.EndsWith(resourceName, StringComparison.OrdinalIgnoreCase))
                {
                    lock (s_presentedLicenses) s_presentedLicenses.Add(name);
                }
            }
        }

        public static ApplicationLicense GetAvailableLicense() => new ApplicationLicense { IsTrial = true };
    }

    public class ApplicationLicense
    {
        public bool IsTrial { get; set; }
    }

    public static class PlatformUtils
    {
        public static Assembly GetAssembly(Type type) => type.Assembly;

        public static string CombinePath(params string[] parts) => Path.Combine(parts);
    }

    public class CryptoProviderSettings
    {
        public string SecurityProfileUri { get; set; }
    }

    public interface ICryptoProvider
    {
        string SecurityProfileUri { get; }
    }

    public interface ISecurityProvider
    {
        ICryptoProvider CreateCryptoProvider(CryptoProviderSettings settings);
    }

    /// <summary>
    /// The security provider the SDK uses for certificates on .NET Standard. The stand-in transport
    /// carries no message security, so only the "None" security policy has a crypto provider.
    /// </summary>
    public class BouncyCastleSecurityProvider : ISecurityProvider
    {
        public const string SecurityPolicyNone = "http://opcfoundation.org/UA/SecurityPolicy#None";

        public ICryptoProvider CreateCryptoProvider(CryptoProviderSettings settings)
        {
            if (settings?.SecurityProfileUri != SecurityPolicyNone)
            {
                throw new StatusException(0x80550000 /* BadSecurityPolicyRejected */, "Security policy not supported: " + settings?.SecurityProfileUri);
            }
            return new NoneCryptoProvider();
        }

        private sealed class NoneCryptoProvider : ICryptoProvider
        {
            public string SecurityProfileUri => SecurityPolicyNone;
        }
    }

    public class UntrustedCertificateEventArgs : EventArgs
    {
        public StatusCode ValidationError { get; set; }
        public object Certificate { get; set; }
        public bool Accept { get; set; }
        public bool AcceptAll { get; set; }
        public bool Persist { get; set; }
    }

    public delegate void UntrustedCertificateEventHandler(object sender, UntrustedCertificateEventArgs e);

    /// <summary>An application configuration held in memory.</summary>
    public class ConfigurationInMemory : UaSchema.IConfiguration
    {
        public string ApplicationName { get; set; }
        public UaSchema.ApplicationType ApplicationType { get; set; }
        public string ApplicationUri { get; set; }
        public string ProductName { get; set; }
        public UaSchema.CertificateIdentifier ApplicationCertificate { get; set; }
        public UaSchema.CertificateCheckSettings CertificateCheckSettings { get; set; }
        public UaSchema.CertificateStoreIdentifier TrustedCertificateStore { get; set; }
        public UaSchema.CertificateStoreIdentifier IssuerCertificateStore { get; set; }
        public UaSchema.CertificateStoreIdentifier RejectedCertificatesStore { get; set; }
        public UaSchema.ClientSettings ClientSettings { get; set; }
        public UaSchema.TraceSettings TraceSettings { get; set; }
    }

    public class IncomingReverseConnection
    {
        public string EndpointUrl { get; set; }
    }

    public class IncomingReverseConnectionGroup
    {
        public List<IncomingReverseConnection> Connections { get; } = new List<IncomingReverseConnection>();
    }

    public class IncomingReverseConnectionGroupUpdateEventArgs : EventArgs
    {
        public IncomingReverseConnectionGroup ConnectionGroup { get; set; }
    }

    /// <summary>Keeps the connections that servers open to a client listening for reverse connect.</summary>
    public class ReverseConnectManager
    {
        public event EventHandler<IncomingReverseConnectionGroupUpdateEventArgs> IncomingConnectionOpened;

        public List<IncomingReverseConnectionGroup> Groups { get; } = new List<IncomingReverseConnectionGroup>();

        internal void OnOpened(IncomingReverseConnectionGroup group)
        {
            IncomingConnectionOpened?.Invoke(this, new IncomingReverseConnectionGroupUpdateEventArgs { ConnectionGroup = group });
        }
    }

    /// <summary>The OPC UA application: its identity, configuration and worker threads.</summary>
    public class ApplicationInstanceBase
    {
        private static ApplicationInstanceBase s_default;

        public ApplicationInstanceBase()
        {
            if (s_default == null) s_default = this;
        }

        /// <summary>The first instance created in the process.</summary>
        public static ApplicationInstanceBase Default => s_default ?? (s_default = new ApplicationInstanceBase());

        public bool AutoCreateCertificate { get; set; }
        public ISecurityProvider SecurityProvider { get; set; }
        public string ApplicationName { get; set; }
        public string ApplicationUri { get; set; }
        public string ProductUri { get; set; }
        public ApplicationType ApplicationType { get; set; }
        public UaSchema.IConfiguration ApplicationSettings { get; private set; }
        public ReverseConnectManager ReverseConnectManager { get; } = new ReverseConnectManager();
        public bool IsRunning { get; private set; }

        /// <summary>The worker threads of the SDK; the stand-in runs its work on the .NET thread pool.</summary>
        public IDisposable ThreadPool { get; } = new WorkerPool();

        public event UntrustedCertificateEventHandler UntrustedCertificate;

        public void SetApplicationSettings(UaSchema.IConfiguration configuration)
        {
            ApplicationSettings = configuration;
            if (string.IsNullOrEmpty(ApplicationUri)) ApplicationUri = configuration?.ApplicationUri;
            if (string.IsNullOrEmpty(ApplicationName)) ApplicationName = configuration?.ApplicationName;
        }

        /// <summary>Starts the application and runs the callback with the given user data.</summary>
        public void Start(Action<object> callback, object userData)
        {
            if (ApplicationSettings == null) throw new StatusException(StatusCodes.BadInvalidState, "No application settings.");
            IsRunning = true;
            callback?.Invoke(userData);
        }

        /// <summary>Lets the handler decide on a server certificate that is not trusted; true when accepted.</summary>
        public bool OnUntrustedCertificate(object certificate, StatusCode validationError)
        {
            var args = new UntrustedCertificateEventArgs { Certificate = certificate, ValidationError = validationError };
            UntrustedCertificate?.Invoke(this, args);
            return args.Accept;
        }

        private sealed class WorkerPool : IDisposable
        {
            public void Dispose() { }
        }
    }
}

namespace UnifiedAutomation.UaSchema
{
    public enum ApplicationType
    {
        Server = 0,
        Client = 1,
        ClientAndServer = 2,
        DiscoveryServer = 3
    }

    public enum TraceLevel
    {
        Off = 0,
        Error = 1,
        Warning = 2,
        System = 3,
        Info = 4,
        ProgramFlow = 5,
        Data = 6,
        All = 7
    }

    /// <summary>An application configuration (read from a file or held in memory).</summary>
    public interface IConfiguration
    {
        string ApplicationName { get; set; }
        string ApplicationUri { get; set; }
        TraceSettings TraceSettings { get; set; }
    }

    public class CertificateIdentifier
    {
        public string StorePath { get; set; }
        public string StoreType { get; set; }
        public string SubjectName { get; set; }
    }

    public class CertificateStoreIdentifier
    {
        public string StorePath { get; set; }
        public string StoreType { get; set; }
    }

    public class SingleCertificateCheckSettings
    {
    }

    public class CertificateCheckSettings
    {
        public SingleCertificateCheckSettings Default { get; set; }
    }

    public class ClientSettings
    {
        public bool AutomaticReconnect { get; set; }
        public int WatchdogCycleTime { get; set; }
        public int WatchdogTimeout { get; set; }
    }

    public class ModuleTraceSettings
    {
        public string ModuleName { get; set; }
    }

    public class TraceSettings
    {
        public bool MasterTraceEnabled { get; set; }
        public TraceLevel DefaultTraceLevel { get; set; }
        public string TraceFile { get; set; }
        public ModuleTraceSettings[] ModuleSettings { get; set; }
    }
}
