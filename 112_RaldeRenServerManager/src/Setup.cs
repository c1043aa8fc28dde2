using System.Diagnostics;

namespace RaldeRen.ServerManager;

/// <summary>
/// Installs or removes the Server Manager as the Windows service "SybeRen.Server.Manager"
/// (started with /start /SybeRen.Server.Manager). Other systems have no Windows service control:
/// there it says so and does nothing.
/// </summary>
public static class Setup
{
    public const string ServiceName = "SybeRen.Server.Manager";

    public static void Service(bool install)
    {
        if (!OperatingSystem.IsWindows())
        {
            Console.WriteLine("Windows service installation is not available on this system; start the Server Manager in the console.");
            return;
        }

        string arguments = install
            ? $"create {ServiceName} binPath= \"\\\"{Environment.ProcessPath}\\\" /start /{ServiceName}\" start= auto"
            : $"delete {ServiceName}";
        using var process = Process.Start(new ProcessStartInfo("sc.exe", arguments) { UseShellExecute = false });
        process?.WaitForExit();
    }
}
