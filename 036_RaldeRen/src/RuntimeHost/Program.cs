/*
 * Entry point that hands the command-line arguments to RuntimeHostStd.Create and returns its
 * RunAsync task.
 */
using System.Threading.Tasks;

namespace RaldeRen.RuntimeHost;

internal static class Program
{
    private static Task Main(string[] args)
    {
        return RuntimeHostStd.Create(args).RunAsync();
    }
}
