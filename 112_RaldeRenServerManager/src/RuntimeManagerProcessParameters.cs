/*
 * Turns runtime-manager command-line arguments into typed properties through the ProcessParameters
 * override hooks. Each recognised switch accepts a slash or double-dash prefix in any letter case.
 * A boolean switch becomes true when its value is missing or not a boolean, and a string option
 * stores its value as given. Nullable booleans stay null when their switch is absent, which lets
 * callers tell "not given" apart from false. Unrecognised arguments make the handler return false.
 */
using System;
using System.Linq;
using RaldeRen.CFInteroperability;
using RaldeRen.ProcessManagement;
using RaldeRen.Runtime;

namespace RaldeRen.ServerManager
{
    public class RuntimeManagerProcessParameters : ProcessParameters
    {
        /// <summary>
        /// Default means no mode was given. The /mode handler relies on this to detect a second
        /// mode.
        /// </summary>
        public enum StartMode
        {
            Default = 0,
            Terminate,
            Restart,
            Console,
            InstallService,
            UninstallService
        }

        public RuntimeManagerProcessParameters(string[] args) : base(args)
        {
        }

        public StartMode Mode { get; private set; }

        public bool Verbose { get; private set; }

        public bool DisableSystemTray { get; private set; }

        public bool? Autostart { get; set; }

        public bool? StartWebGateway { get; set; }

        public bool? StartOpcUaServer { get; set; }

        public bool? StartWebServices { get; set; }

        /// <summary>
        /// Stays 0 unless the switch appears. With the switch, an unparsable value gives 3.
        /// </summary>
        public int MaxProcessStartAttempts { get; set; }

        public string? CommonLoggingDirectory { get; set; }

        public string? CommonDataDirectory { get; set; }

        public string? CommonLogFileName { get; set; }

        public string? CertificateStoreDirectory { get; set; }

        public string? RuntimeDebugDirectory { get; set; }

        public string? PowerFailPlugInAssembly { get; set; }

        public string? OemDeviceInfoAssembly { get; set; }
        
        public string? OemUserAuthenticationAssembly { get; set; }
        
        public bool? EnablePowerFailTriggerServer { get; set; }

        /// <summary>
        /// Unlike the other boolean switches this one is not nullable, so an absent switch reads as
        /// false.
        /// </summary>
        public bool EnableAuthentificationService { get; set; }

        public string? ServiceName { get; set; }

        public bool StartService { get; set; }

        /// <summary>
        /// Only Mode, Verbose and DisableSystemTray are reset here; the other properties keep their
        /// initial values. The base defaults are applied afterwards.
        /// </summary>
        protected override void OnSetDefaultValues()
        {
            Mode = StartMode.Default;
            Verbose = false;
            DisableSystemTray = false;
            base.OnSetDefaultValues();
        }

        protected override bool OnSetPropertyFromArgument(string argument, string value)
        {
            // Lowercasing makes the match case-insensitive, so "/VERBOSE" and "--Verbose" both hit
            // the first case.
            switch (argument.ToLowerInvariant())
            {
                case "/verbose":
                case "--verbose":
                    {
                        Verbose = true;
                        break;
                    }
                case "/autostart":
                case "--autostart":
                    {
                        // "/autostart" with no value gives true, "=false" gives false, and
                        // "=maybe" also gives true, since only a parsable boolean can turn the
                        // switch off.
                        Autostart = bool.TryParse(value, out var result) ? result : true;
                        break;
                    }
                case "/disablesystemtray":
                case "--disablesystemtray":
                    {
                        DisableSystemTray = true;
                        break;
                    }
                case "/startwebgateway":
                case "--startwebgateway":
                    {
                        StartWebGateway = bool.TryParse(value, out var result) ? result : true;
                        break;
                    }
                case "--startopcuaserver":
                case "/startopcuaserver":
                    {
                        StartOpcUaServer = bool.TryParse(value, out var result) ? result : true;
                        break;
                    }
                case "--startwebservices":
                case "/startwebservices":
                    {
                        StartWebServices = bool.TryParse(value, out var result) ? result : true;
                        break;
                    }
                case "/maxprocessstartattempts":
                case "--maxprocessstartattempts":
                    {
                        // "=5" gives 5, while "=abc" or an empty value gives 3.
                        MaxProcessStartAttempts = int.TryParse(value, out var result) ? result : 3;
                        break;
                    }
                case "/start":
                case "--start":
                    {
                        StartService = true;
                        break;
                    }
                case "--mode":
                case "/mode":
                    {
                        // A second /mode throws only if the first one set a non-Default value. For
                        // example, "/mode=Default /mode=Console" is accepted and ends in Console.
                        if (Mode != StartMode.Default) throw new ArgumentException("Only one start mode ist allowed as commandlineparameter");
                        Mode = ParseHelper.EnumParse<StartMode>(value);
                        break;
                    }
                // Both switches are accepted so they are not rejected as unknown. Nothing is
                // stored for them here.
                case "/debug":
                case "/waitdebuggerattached":
                    {
                        break;
                    }
                case "--loggingdirectory":
                case "/loggingdirectory":
                    {
                        CommonLoggingDirectory = value;
                        break;
                    }
                case "/datadirectory":
                case "--datadirectory":
                    {
                        CommonDataDirectory = value;
                        break;
                    }
                case "/logfilename":
                case "--logfilename":
                    {
                        CommonLogFileName = value;
                        break;
                    }
                case "/certificatestoredirectory":
                case "--certificatestoredirectory":
                    {
                        CertificateStoreDirectory = value;
                        break;
                    }
                // All four spellings set the same property.
                case "/runtimedebugdirectory":
                case "--runtimedebugdirectory":
                case "--runtimedirectory":
                case "/runtimedirectory":
                    {
                        RuntimeDebugDirectory = value;
                        break;
                    }
                case "/powerfailpluginassembly":
                case "--powerfailpluginassembly":
                    {
                        PowerFailPlugInAssembly = value;
                        break;
                    }
                case "/oemdeviceinfoassembly":
                case "--oemdeviceinfoassembly":
                    {
                        OemDeviceInfoAssembly = value;
                        break;
                    }
                case "/oemuserauthenticationassembly":
                case "--oemuserauthenticationassembly":
                    {
                        OemUserAuthenticationAssembly = value;
                        break;
                    }
                case "/enableauthentificationservice":
                case "--enableauthentificationservice":
                    {
                        EnableAuthentificationService = bool.TryParse(value, out var result) ? result : true;
                        break;
                    }
                case "--enablepowerfailtriggerserver":
                case "/enablepowerfailtriggerserver":
                    {
                        EnablePowerFailTriggerServer = bool.TryParse(value, out var result) ? result : true;
                        break;
                    }
                default:
                    {
                        // The first character is dropped, so "/terminate" is tried as "terminate",
                        // while "--terminate" leaves "-terminate". This branch sets Mode without
                        // the single-mode check used by /mode.
                        if (ParseHelper.EnumTryParse(argument.Substring(1), out StartMode mode))
                        {
                            Mode = mode;
                            break;
                        }
                        // Any argument starting with "syberen", in any letter case, is taken as
                        // the service name.
                        if (argument.StartsWith("syberen", StringComparison.InvariantCultureIgnoreCase))
                        {
                            ServiceName = argument;
                            break;
                        }
                        // Returning false reports the argument as unrecognised to the base class.
                        return false;
                    }
            }

            return true;
        }

        protected override string[] OnGetCommandlineParameterHelp()
        {
            return new string[]
            {
                "/verbose",
                "/disablesystemtray",
                "/startwebgateway",
                "/startopcuaserver",
                "/startwebservices",
                "/maxprocessstartattempts=<number>",
                "/loggingdirectory=<path>",
                "/datadirectory=<path>",
                "/logfilename=<filename>",
                "/certificatestoredirectory=<path>",
                "/runtimedebugdirectory=<path>",
                "/powerfailpluginassembly=<path>",
                "/enableauthentificationservice",
                "/waitdebuggerattached",
                "/enablepowerfailtriggerserver",
                "Mode=<value>:\r\n" + Enum.GetNames(typeof(StartMode)).Aggregate(string.Empty, (current, startModeValue) => current + "\t\t" + startModeValue + "\r\n")
            };
        }
    }
}
