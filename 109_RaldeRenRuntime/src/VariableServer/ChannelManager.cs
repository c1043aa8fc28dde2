namespace RaldeRen.Runtime.VariableServer
{
    public sealed class ChannelManager
    {
    }
}
