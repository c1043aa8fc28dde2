/*
 * Wraps a new ProjectServerConfiguration for the given manager in a stub that exposes
 * IProjectServerConfiguration as a net command client.
 */
namespace RaldeRen.RuntimeManagement;
using RaldeRen.Communication.NetCommand;
using RaldeRen.Communication.NetCommands.Builder;

internal static class ProjectServerConfigurationFactory
{
    public static INetCommandClient CreateStub(ServerProjectManager serverProjectManager)
    {
        return StubBuilder.CreateStub<IProjectServerConfiguration>(new ProjectServerConfiguration(serverProjectManager));
    }
}
