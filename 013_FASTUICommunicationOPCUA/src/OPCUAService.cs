/*
 * Sets up one shared OPC UA client application instance and runs short client jobs against it:
 * listing assets, reading, adding, reloading and deleting certificates, and a commissioning
 * sequencer. InitOPCUAClient registers licenses, a BouncyCastle security provider, an in-memory
 * configuration with trace settings and an untrusted-certificate handler. Every other public Init
 * method calls it first while IsInitialized is false. Each job method then builds a new Client
 * from the shared _Settings, runs it (all but the sequencer inside
 * _applicationInstanceBase.Start), copies results into _data and returns it, or logs and returns
 * _data as it stands when an exception occurs. Most state lives in static fields shared by all
 * instances.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.NetworkInformation;
using FAST.UI.Communication.OPCUA.Contracts;
using FAST.UI.Logging.Contracts;
using Newtonsoft.Json;
using UnifiedAutomation.UaBase;

namespace FAST.UI.Communication.OPCUA
{
    /// <summary>
    /// OPCUA service.
    /// </summary>
    public class OPCUAService : IOPCUAService
    {
        private readonly ILogger _logger;

        /// <summary>
        /// Only stores the logger and creates the application instance; licenses, configuration and
        /// settings are applied later by InitOPCUAClient.
        /// </summary>
        public OPCUAService(ILogger logger)
        {
            _logger = logger;

            // The instance goes into a static field, so every OPCUAService object shares whichever
            // instance was created last.
            _applicationInstanceBase = new ApplicationInstanceBase(); // HINT: must only be created once an not disposed (otherwise high CPU usage)
        }

        /// <summary>
        /// One result object per service instance, returned by every Init method; fields set by
        /// earlier calls stay in it, so a caller may see assets and certificates from different
        /// calls together.
        /// </summary>
        public OPCUAData _data = new OPCUAData();
        /// <summary>
        /// These collections are static, so their contents are shared by every service instance and
        /// by any code that reaches them through the class name.
        /// </summary>
        public static List<IAsset> Assets = new List<IAsset>();
        public static List<ICertificate> Certificates = new List<ICertificate>();
        public static List<Variant> RawCertificates = new List<Variant>();
        public static List<ICommissioningSequencer> CommissioningSequencers = new List<ICommissioningSequencer>();
        public static List<IParameter> Parameters = new List<IParameter>();
        public static List<IProcessItem> ProcessItems = new List<IProcessItem>();
        public static Dictionary<string, string> AssetDataValues = new Dictionary<string, string>();
        public static Dictionary<string, object> ParameterDataValues = new Dictionary<string, object>();
        public static Dictionary<string, object> ProcessItemDataValues = new Dictionary<string, object>();

        public static string CommissioningSequencerName;
        /// <summary>
        /// Shared by every job method, which all start client work through this one instance.
        /// </summary>
        public static ApplicationInstanceBase _applicationInstanceBase;
        /// <summary>
        /// Filled by InitOPCUAClient and passed both to each new Client and to every Start call; it
        /// stays null until initialization gets that far.
        /// </summary>
        public static IClientConfiguration _Settings;
        /// <summary>
        /// Cleared at the start of InitOPCUAClient and set only after every setup step succeeds, so
        /// a failed run leaves it false and the next Init method call tries again.
        /// </summary>
        public static bool IsInitialized = false;

        /// <summary>
        /// Inits the OPCUA client.
        /// </summary>
        /// <returns>The OPC ua client.</returns>
        public bool InitOPCUAClient(string ProductUri)
        {
            // Reset first so that a partial failure in the steps below never leaves the flag true.
            IsInitialized = false;
            _logger.Log(LogType.Debug, " InitOPCUAClient! ");

            try
            {
                // Each call registers one named license from this assembly; any that throws ends
                // setup at the catch below, so later steps never run.
                ApplicationLicenseManager.AddProcessLicenses(PlatformUtils.GetAssembly(typeof (OPCUAService)),
                                                             "license_3.1.3.lic");
                ApplicationLicenseManager.AddProcessLicenses(PlatformUtils.GetAssembly(typeof(OPCUAService)),
                                                              "license_3.2.1.lic");
                ApplicationLicenseManager.AddProcessLicenses(PlatformUtils.GetAssembly(typeof(OPCUAService)),
                                                              "license_3.3.1.lic");
                ApplicationLicenseManager.AddProcessLicenses(PlatformUtils.GetAssembly(typeof(OPCUAService)),
                                                              "license_3.3.2.lic");
                ApplicationLicenseManager.AddProcessLicenses(PlatformUtils.GetAssembly(typeof(OPCUAService)),
                                                              "license_3.4.0.lic");
                ApplicationLicenseManager.AddProcessLicenses(PlatformUtils.GetAssembly(typeof(OPCUAService)),
                                                                "license_3.4.1.lic");
                ApplicationLicenseManager.AddProcessLicenses(PlatformUtils.GetAssembly(typeof(OPCUAService)),
                                                                "license_3.4.2.lic");
                ApplicationLicenseManager.AddProcessLicenses(PlatformUtils.GetAssembly(typeof(OPCUAService)),
                                                               "license_4.0.0.lic");
                ApplicationLicenseManager.AddProcessLicenses(PlatformUtils.GetAssembly(typeof(OPCUAService)),
                                                               "license_4.0.1.lic");
                // Logs true when the license in effect is not a trial license.
                _logger.Log(LogType.Debug, string.Format("FAST.UI.Communication.OPCUA - License is valid: {0} !", !ApplicationLicenseManager.GetAvailableLicense().IsTrial));

                // HINT: create security provider 
                var securityProvider = new BouncyCastleSecurityProvider();

                _applicationInstanceBase.AutoCreateCertificate = false; // the AutoCreateCertificate feature is not supported in .NET Standard
                _applicationInstanceBase.SecurityProvider = securityProvider;

                // Settings are loaded here and also drive the trace settings built two steps
                // below.
                _Settings = Settings.LoadDefaults();

                var configuration = LoadInMemoryConfiguration();
              
                // Trace settings come from _Settings rather than from the fixed in-memory
                // configuration, so they can vary while the rest stays the same.
                configuration.TraceSettings = TraceSettingsFromConfiguration(_Settings);

                // Configuration is applied before the event subscription and product fields are
                // set.
                _applicationInstanceBase.SetApplicationSettings(configuration);
                // Each successful or partial call adds one more subscription to the shared
                // instance, so calling InitOPCUAClient several times makes the handler run once
                // per subscription.
                _applicationInstanceBase.UntrustedCertificate += Application_UntrustedCertificate;
                _applicationInstanceBase.ProductUri = ProductUri;
                _applicationInstanceBase.ApplicationType = UnifiedAutomation.UaBase.ApplicationType.Client;

                IsInitialized = true;
                return IsInitialized;
            }
            catch (Exception e)
            {
                _logger.Log(" InitOPCUAClient! Unexpected Exception " + e.Message, LogType.Error);
                // Returns false here, since the flag was cleared at entry and only the success
                // path sets it.
                return IsInitialized;
            }
        }

        /// <summary>
        /// Builds the client configuration entirely in code: application identity, an
        /// own-certificate store and trusted, issuer and rejected stores (all of type InMemory),
        /// empty default certificate check settings, and client settings with automatic reconnect.
        /// </summary>
        public static UnifiedAutomation.UaSchema.IConfiguration LoadInMemoryConfiguration()
        {
            // The application URI includes Dns.GetHostName(), so it differs per machine.
            var ConfigurationInMemory = new ConfigurationInMemory
            {
                ApplicationName = "FAST UI LAM OPC UA .NET Client",
                ApplicationType = UnifiedAutomation.UaSchema.ApplicationType.Client,
                ApplicationUri = $"urn:{System.Net.Dns.GetHostName()}:Lanrovel:FASTUIDiagnosis",
                ProductName = "FAST UI LAM OPCUA Client",

                ApplicationCertificate = new UnifiedAutomation.UaSchema.CertificateIdentifier()
                {
                    StorePath = PlatformUtils.CombinePath(@"/opt/lanrovel/etc/ssl/certs","unifiedautomation", "UaSdkNet", "pkiclient", "own"),
                    StoreType = "InMemory",
                    SubjectName = "CN=FAST.UI.Communication.OPCUA/O=Lanrovel SE/DC=localhost",
                },
                CertificateCheckSettings = new UnifiedAutomation.UaSchema.CertificateCheckSettings
                    {
                        Default = new UnifiedAutomation.UaSchema.SingleCertificateCheckSettings
                        {
                        },
                },

                // trusted certificates are stored in this InMemory store
                TrustedCertificateStore = new UnifiedAutomation.UaSchema.CertificateStoreIdentifier()
                {
                    StorePath = PlatformUtils.CombinePath(@"/opt/lanrovel/etc/ssl/certs", "unifiedautomation", "UaSdkNet", "pkiclient", "trusted"),
                    StoreType = "InMemory"
                },

                IssuerCertificateStore = new UnifiedAutomation.UaSchema.CertificateStoreIdentifier()
                {
                    StoreType = "InMemory",
                    StorePath = PlatformUtils.CombinePath(@"/opt/lanrovel/etc/ssl/certs", "unifiedautomation", "UaSdkNet", "pkiclient", "issuers")
                },

                // rejected certificates are stored in this InMemory store
                RejectedCertificatesStore = new UnifiedAutomation.UaSchema.CertificateStoreIdentifier()
                {
                    StoreType = "InMemory",
                    StorePath = PlatformUtils.CombinePath(@"/opt/lanrovel/etc/ssl/certs", "unifiedautomation", "UaSdkNet", "pkiclient", "rejected")
                },

                ClientSettings = new UnifiedAutomation.UaSchema.ClientSettings()
                {
                    AutomaticReconnect = true,
                    // set watchdog to a lower value as default to check severe faults earlier
                    WatchdogCycleTime = 5000,
                    WatchdogTimeout = 10000,
                    }
            };

            // A new configuration object is built on every call; nothing here is cached.
            return ConfigurationInMemory;           
        }

        /// <summary>
        /// Picks trace settings from the client configuration when it has a TraceSettings section,
        /// and falls back to fixed defaults otherwise.
        /// </summary>
        private static UnifiedAutomation.UaSchema.TraceSettings TraceSettingsFromConfiguration(IClientConfiguration configuration)
        {
            UnifiedAutomation.UaSchema.TraceSettings tSettings;

            // With a configured section, its enabled flag, trace level and file name are used; the
            // file name is placed under the same %CommonApplicationData% log folder as the
            // default.
            if (configuration.TraceSettings != null)
            {
                tSettings = new UnifiedAutomation.UaSchema.TraceSettings
                {
                    MasterTraceEnabled = configuration.TraceSettings.Enabled,
                    DefaultTraceLevel = configuration.TraceSettings.TraceLevel,
                    TraceFile = PlatformUtils.CombinePath(@"%CommonApplicationData%", "UnifiedAutomation", "logs", "UaSdkNet", configuration.TraceSettings.TraceFile),
                    ModuleSettings = new[]
                    {
                        new UnifiedAutomation.UaSchema.ModuleTraceSettings()
                        {
                            // Both branches list the stack and client modules with only their
                            // names set.
                            ModuleName = "UnifiedAutomation.Stack",
                        },
                        new UnifiedAutomation.UaSchema.ModuleTraceSettings()
                        {
                            ModuleName = "UnifiedAutomation.Client"
                        }
                    }
                };

                return tSettings;
            }

            // Default path: tracing on at Info level, writing to a fixed file name in the same log
            // folder.
            tSettings = new UnifiedAutomation.UaSchema.TraceSettings
            {
                MasterTraceEnabled = true,
                DefaultTraceLevel = UnifiedAutomation.UaSchema.TraceLevel.Info,
                TraceFile = PlatformUtils.CombinePath(new[] { @"%CommonApplicationData%", "UnifiedAutomation", "logs", "UaSdkNet", @"ConsoleClient.txt" }),
                ModuleSettings = new[]
                    {
                        new UnifiedAutomation.UaSchema.ModuleTraceSettings()
                        {
                            ModuleName = "UnifiedAutomation.Stack"
                        },
                        new UnifiedAutomation.UaSchema.ModuleTraceSettings()
                        {
                            ModuleName = "UnifiedAutomation.Client",
                        }
                    }
            };

            return tSettings;
        }
        
        /// <summary>
        /// Inits the OPCUA client assets management.
        /// </summary>
        /// <returns>The OPC ua client assets management.</returns>
        public IOPCUAData InitOPCUAClientAssetsManagement()
        {
            // Lists assets: initializes on demand, runs the client's asset job through the shared
            // instance, then puts the asset list into _data.
            _logger.Log(LogType.Debug, " InitOPCUAClient AssetManager! ");

            if (!IsInitialized)
            {
                InitOPCUAClient("urn:Lanrovel:FASTUIDiagnosis");
            }
            
            try
            {
                // A new Client per call, built from the shared settings; nothing from earlier
                // calls carries over in the client itself.
                Client client = new Client(_Settings);
                
                // The job runs in the callback passed to Start; the result lines below read state
                // only after Start returns.
                _applicationInstanceBase.Start(config =>
                {
                    client.RunAssets();
                }, _Settings);

                

                // Assigns the static Assets list itself, not a copy, so later changes to that list
                // show through _data.Assets.
                _data.Assets = Assets;

                return _data;
            }
            catch (Exception e)
            {
                _logger.Log(" InitOPCUAClient Certificate Handler! Unexpected Exception " + e.Message,
                            LogType.Error);
                return _data;
            }
        }
        
        /// <summary>
        /// Inits the OPCUA client certificate handler.
        /// </summary>
        /// <returns>The OPC ua client certificate handler.</returns>
        public IOPCUAData InitOPCUAClientCertificateHandler()
        {
            // Reads the certificate list through a fresh client run and stores it in _data.
            _logger.Log(LogType.Debug, " InitOPCUAClient CertificatHandler! ");

            if (!IsInitialized)
            {
                InitOPCUAClient("urn:Lanrovel:FASTUIDiagnosis");
            }

            try
            {
                Client client = new Client(_Settings);

                _applicationInstanceBase.Start(config =>
                {
                    client.RunCertificateHandler();
                }, _Settings);

                // Takes the list from this call's client, replacing whatever an earlier call left
                // in _data.
                _data.CertificateList = client.CertificateList;

                return _data;
            }
            catch (Exception e)
            {
                _logger.Log(" InitOPCUAClient Certificate Handler! Unexpected Exception " + e.Message,
                            LogType.Error);
                return _data;
            }
        }

        /// <summary>
        /// Inits the OPCUA client certificate handler add certificate.
        /// </summary>
        /// <returns>The OPC ua client certificate handler add certificate.</returns>
        /// <param name="certificate">Certificate.</param>
        public IOPCUAData InitOPCUAClientCertificateHandlerAddCertificate(ByteString certificate)
        {
            // Adds the given certificate through a client run, then stores the client's
            // certificate list in _data.
            _logger.Log(LogType.Debug, " InitOPCUAClient CertificatHandler Add Certificate! ");

            if (!IsInitialized)
            {
                InitOPCUAClient("urn:Lanrovel:FASTUIDiagnosis");
            }

            try
            {
                Client client = new Client(_Settings);

                _applicationInstanceBase.Start(config =>
                {
                    // The certificate parameter is captured by the callback and used when Start
                    // runs it.
                    client.RunCertificateHandlerAddCertificate(certificate);
                }, _Settings);

                _data.CertificateList = client.CertificateList;

                return _data;
            }
            catch (Exception e)
            {
                _logger.Log(" InitOPCUAClient Certificate Handler! Unexpected Exception " + e.Message,
                            LogType.Error);
                return _data;
            }
        }

        /// <summary>
        /// Inits the OPCUA client certificate handler reload certificates.
        /// </summary>
        /// <returns>The OPC ua client certificate handler reload certificates.</returns>
        public IOPCUAData InitOPCUAClientCertificateHandlerReloadCertificates()
        {
            // Reloads certificates through a client run; the client's status text is logged only
            // when no certificate list came back.
            _logger.Log(LogType.Debug, " InitOPCUAClient CertificatHandler Reload Certificates! ");

            if (!IsInitialized)
            {
                InitOPCUAClient("urn:Lanrovel:FASTUIDiagnosis");
            }

            try
            {
                Client client = new Client(_Settings);
                // Starts empty and is set inside the callback; if the callback does not run, an
                // empty message is what gets logged.
                var success = "";

                _applicationInstanceBase.Start(config =>
                {
                  success = client.RunCertificateHandlerReloadCertificates();
                }, _Settings);

                // A null list is taken as the failure case, so the status text is logged as an
                // error only then.
                if (client.CertificateList == null)
                {
                    _logger.Log(success, LogType.Error);
                } 

                // Stored even when null, so callers can see the failed reload through _data.
                _data.CertificateList = client.CertificateList;

                return _data;
            }
            catch (Exception e)
            {
                _logger.Log(" InitOPCUAClient Certificate Handler! Unexpected Exception " + e.Message,
                            LogType.Error);
                return _data;
            }
        }

        /// <summary>
        /// Inits the OPCUA client certificate handler delete certificate.
        /// </summary>
        /// <returns>The OPC ua client certificate handler delete certificate.</returns>
        /// <param name="thumbprint">Thumbprint.</param>
        public IOPCUAData InitOPCUAClientCertificateHandlerDeleteCertificate(string thumbprint)
        {
            // Deletes the certificate with the given thumbprint through a client run, then stores
            // the client's remaining certificate list in _data.
            _logger.Log(LogType.Debug, " InitOPCUAClient DeleteCertificate! ");

            if (!IsInitialized)
            {
                InitOPCUAClient("urn:Lanrovel:FASTUIDiagnosis");
            }

            try
            {
                Client client = new Client(_Settings);

                _applicationInstanceBase.Start(config =>
                {
                    client.RunCertificateHandlerDeleteCertificate(thumbprint);
                }, _Settings);

                _data.CertificateList = client.CertificateList;

                return _data;
            }
            catch (Exception e)
            {
                _logger.Log(" InitOPCUAClient Certificate Handler! Unexpected Exception " + e.Message,
                            LogType.Error);
                return _data;
            }
        }

        /// <summary>
        /// Inits the OPCUA client commissioning sequencer.
        /// </summary>
        /// <returns>The OPC ua client commissioning sequencer.</returns>
        public IOPCUAData InitOPCUAClientCommissioningSequencer()
        {
            // Runs the commissioning sequencer job and copies the static sequencer name into
            // _data.
            _logger.Log(LogType.Debug, " InitOPCUAClient Init Commissioning Sequencer! ");

            if (!IsInitialized)
            {
                InitOPCUAClient("urn:Lanrovel:FASTUIDiagnosis");
            }

            try
            {
                Client client = new Client(_Settings);

                // Unlike the other job methods, this one calls the client directly rather than
                // through _applicationInstanceBase.Start.
                client.RunCommissioningSequencer();
                // Copies the static field as it stands after the run, which may still be the value
                // from an earlier run.
                _data.CommissioningSequencerName = CommissioningSequencerName;

                return _data;
            }
            catch (Exception e)
            {
                _logger.Log(" InitOPCUAClient! Unexpected Exception " + e.Message,
                            LogType.Error);
                return _data;
            }
        }

        /// <summary>
        /// Handles untrusted-certificate events raised by the shared application instance, choosing
        /// by how many flattened validation statuses the error has.
        /// </summary>
        public void Application_UntrustedCertificate(object sender, UntrustedCertificateEventArgs e)
        {
            // Flattened yields the validation statuses as a list, and its count selects the branch
            // below.
            List<StatusCode> validationFlags = e.ValidationError.Flattened;

            // With exactly one status, the first branch runs and nothing is logged.
            if (validationFlags.Count == 1)
            {
                e.Accept = true;
                e.Persist = true;
            }
            else
            {
                // A plain untrusted-certificate error is logged at Debug level, any other error at
                // Error level with the certificate.
                if (e.ValidationError == StatusCodes.BadCertificateUntrusted)
                {
                    _logger.Log(string.Format(" Untrusted certificate: {0} ", e.Certificate), LogType.Debug);
                }
                else
                {
                    _logger.Log(string.Format(" Untrusted certificate - validation error: {0} certificate: {1} ", e.ValidationError, e.Certificate), LogType.Error);
                }

                // log detailed reason
                for (int i = 1; i < validationFlags.Count; i++)
                {
                    // Only the entries from the second one onward are logged here.
                    _logger.Log(string.Format(" Untrusted certificate - validation error: {0} ", validationFlags[i]), LogType.Error);
                }

                e.Accept = true;
                e.AcceptAll = true;
                e.Persist = true;
            }
        }

        #region Event handling..

        /// <summary>
        /// Raised through OnOPCUAChanged with the service as sender.
        /// </summary>
        public event EventHandler<OPCUAChangedEventArgs> OPCUAChanged;

        /// <summary>
        /// Copies only the Path from the incoming arguments into new arguments before raising the
        /// event, so no other field reaches subscribers.
        /// </summary>
        private void OnChanged(object source, OPCUAChangedEventArgs e)
        {
            _logger.Log("OnChanged", LogType.Debug);

            OPCUAChangedEventArgs eventArgs = new OPCUAChangedEventArgs
            {
                Path = e.Path
            };

            this.OnOPCUAChanged(eventArgs);
        }

        protected virtual void OnOPCUAChanged(OPCUAChangedEventArgs e)
        {
            _logger.Log("OnOPCUAChanged : " + e.Path, LogType.Debug);

            // Copying the delegate to a local first means an unsubscribe between the null check
            // and the call cannot cause a null reference.
            EventHandler<OPCUAChangedEventArgs> handler = OPCUAChanged;
            handler?.Invoke(this, e);
        }
        #endregion
    }
}
