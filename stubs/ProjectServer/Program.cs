// Stand-in for the project runtime "SybeRen.Server" that the Server Manager starts for a server
// project (the runtime host is not built yet). It writes the command line it was started with and
// stays alive until the Server Manager ends it.
using System;
using System.Reflection;
using System.Threading;

// The Server Manager takes the runtime version a project server serves from its assembly version.
[assembly: AssemblyVersion("7.4.0.0")]

namespace ProjectServerStandIn
{
    internal static class Program
    {
        private static void Main(string[] args)
        {
            Console.WriteLine("Project server stand-in started: " + string.Join(" ", args));
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
