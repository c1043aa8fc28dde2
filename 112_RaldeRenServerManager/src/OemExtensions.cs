/*
 * Extension methods that apply optional add-in settings to the server manager application or its
 * settings. Each public method returns the same object unchanged when its assembly setting is null
 * or empty. Otherwise it calls an internal Invoke method, which forwards to
 * OemDeviceInfoExtensions. The internal methods skip the empty check, and returning the instance
 * allows chained calls.
 */
using RaldeRen.Extensibility.OemDeviceInfo;
using RaldeRen.ServerManager.Services;
using RaldeRen.RuntimeManagement;

namespace RaldeRen.ServerManager;

public static class OemExtensions
{
    [Obsolete("Use LoadExtensionsFromSettings to update AppConfig settings")]
    public static ServerManagerApplication LoadOemDeviceInfo(this ServerManagerApplication serverManagerApplication)
    {
        if (String.IsNullOrEmpty(serverManagerApplication.Settings.OemDeviceInfoAssembly))
        {
            return serverManagerApplication;
        }
        InvokeUpdateOemDeviceInfos(serverManagerApplication);
        return serverManagerApplication;
    }

    internal static void InvokeUpdateOemDeviceInfos(ServerManagerApplication serverManagerApplication)
    {
        OemDeviceInfoExtensions.UpdateOemDeviceInfos(serverManagerApplication);
    }

    [Obsolete("Use LoadExtensionsFromSettings to update AppConfig settings")]
    public static ServerManagerSettings UpdateOemSecurityConfig(this ServerManagerSettings settings)
    {
        // The security config update is gated on the user-authentication assembly setting, the
        // same one LoadOemUserAuthentication checks.
        if (String.IsNullOrEmpty(settings.OemUserAuthenticationAssembly))
        {
            return settings;
        }
        InvokeUpdateOemAuthenticationConfig(settings);
        return settings;
    }

    internal static void InvokeUpdateOemAuthenticationConfig(ServerManagerSettings settings)
    {
        OemDeviceInfoExtensions.UpdateOemAuthenticationConfig(settings);
    }

    [Obsolete("Use LoadExtensionsFromSettings to update AppConfig settings")]
    public static ServerManagerApplication LoadOemUserAuthentication(this ServerManagerApplication serverManagerApplication)
    {
        if (String.IsNullOrEmpty(serverManagerApplication.Settings.OemUserAuthenticationAssembly))
        {
            return serverManagerApplication;
        }
        InvokeUpdateOemUserAuthentication(serverManagerApplication);
        return serverManagerApplication;
    }

    internal static void InvokeUpdateOemUserAuthentication(ServerManagerApplication serverManagerApplication)
    {
        OemDeviceInfoExtensions.UpdateOemUserAuthentication(serverManagerApplication);
    }
}
