/*
 * Sample client that connects to a server manager on the loopback address, turns on the web
 * gateway and switches one registered project to client/server hosting. It then starts that
 * project's runtime, reads its client count and stops it.
 */
using System;
using System.Threading.Tasks;
using RaldeRen.ServerManager.Controlling;

namespace RaldeRen.ServerManager.Controlling
{
    class Program
    {
        public static async Task Main()
        {
            var smControl = new ServerManagerControl();
            await smControl.ConnectAsync("127.0.0.1");

            //-- Example: Automatically start web gateway after ServerManager services start
            await smControl.ChangeConfigurationAsync(cfg => cfg.IsWebGatewayEnabled = true);

            var registration = await smControl.GetRegisteredProjectAsync("Project1", "7.2");

            //-- Example: Always host the project as a client/server runtime
            await registration.SetRunSingleAsClientServerAsync(true);

            var rtControl = await registration.GetRuntimeControlAsync();

            // Subscribed before StartAsync so that status changes raised during start are printed
            // too.
            rtControl.StatusChanged += static (sender, status) => { Console.WriteLine(status); };

            await rtControl.StartAsync();

            int clientCount = rtControl.ClientCount;

            await rtControl.StopAsync(false);
       }
    }
}
