/*
 * Settable server manager options that a caller edits inside a change callback, as Program does
 * with ChangeConfigurationAsync; the internal constructor keeps creation inside this library.
 */
namespace RaldeRen.ServerManager.Controlling
{
    public sealed class MutableServerManagerConfiguration
    {
        public bool ProjectAutostartEnabled { get; set; }
        public int ProjectAutostartDelayTime { get; set; }
        public bool RunInActiveUserSession { get; set; }
        public bool SystemTrayEnabled { get; set; }
        public bool IsWebGatewayEnabled { get; set; }
        public bool IsOpcUaServerEnabled { get; set; }

        internal MutableServerManagerConfiguration()
        {
        }
    }
}
