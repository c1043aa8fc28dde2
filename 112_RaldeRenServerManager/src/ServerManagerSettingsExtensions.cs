/*
 * Copies parsed command-line parameters into ServerManagerSettings. The string-array overload
 * parses the arguments and prints any exception to the console instead of throwing, so fields
 * assigned before a failure stay set. The parameter overload does the field-by-field mapping.
 */
using System;
using RaldeRen.Extensions;
using RaldeRen.Messaging;
using RaldeRen.Messaging.ServerConfiguring;
using RaldeRen.ProcessManagement;
using RaldeRen.RuntimeManagement;
using RaldeRen.Server.Management;

namespace RaldeRen.ServerManager;

public static class ServerManagerSettingsExtensions
{
    internal static ServerManagerSettings Setup(this ServerManagerSettings settings, string[] args)
    {
        // With null or empty arguments, the settings are returned untouched and keep their
        // existing values.
        if(args.IsNullOrEmpty())
            return settings;

        try
        {
            settings.Setup(new RuntimeManagerProcessParameters(args));
        }
        catch(Exception ex)
        {
            Console.WriteLine(ex);
        }

        return settings;
    }
    internal static ServerManagerSettings Setup(this ServerManagerSettings settings, RuntimeManagerProcessParameters parameters)
    {
        settings.CertificateStoreDirectory = parameters.CertificateStoreDirectory;
        settings.CommonDataDirectory = parameters.CommonDataDirectory;
        settings.CommonLoggingDirectory = parameters.CommonLoggingDirectory;
        settings.RuntimeDirectory = parameters.RuntimeDebugDirectory;
        settings.EnableAuthenticationService(parameters.EnableAuthentificationService);
        // Verbose is honoured only in console mode; in every other mode it ends up false even when
        // requested.
        settings.Verbose = parameters.Mode == RuntimeManagerProcessParameters.StartMode.Console && parameters.Verbose;

        // Autostart and the trigger-server flag are overwritten only when supplied. The remaining
        // fields are assigned unconditionally, even when the parameter carries no value.
        if (parameters.Autostart.HasValue)
        {
            settings.Autostart = parameters.Autostart.Value;
        }

        if (parameters.EnablePowerFailTriggerServer.HasValue)
        {
            settings.EnablePowerFailTriggerServer = parameters.EnablePowerFailTriggerServer.Value;
        }
        settings.PowerFailPlugInAssembly = parameters.PowerFailPlugInAssembly;
        settings.DisableSystemTray = parameters.DisableSystemTray;
        settings.OemDeviceInfoAssembly = parameters.OemDeviceInfoAssembly;
        settings.OemUserAuthenticationAssembly = parameters.OemUserAuthenticationAssembly;
        settings.StartOpcUaServer = parameters.StartOpcUaServer;
        settings.StartWebGateway = parameters.StartWebGateway;
        settings.StartWebServices = parameters.StartWebServices;
        // Service mode needs the service start flag and the exact name "SybeRen.Server.Manager".
        // Any other name leaves RunningAsService false, so Run uses the console loop.
        settings.RunningAsService = parameters.StartService && !string.IsNullOrEmpty(parameters.ServiceName) && parameters.ServiceName == "SybeRen.Server.Manager";
        settings.MaxProcessStartAttempts = parameters.MaxProcessStartAttempts;
        return settings;
    }
}
