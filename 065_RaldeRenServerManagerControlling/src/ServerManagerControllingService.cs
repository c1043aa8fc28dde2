/*
 * Keeps one connected ServerManagerControl per host and port, and is exported through MEF as
 * IServerManagerControllingService. The first request for a pair connects and caches the control,
 * and RemoveServerManagerControl disconnects it and drops it.
 */
namespace RaldeRen.ServerManager.Controlling;

using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;

[Export(typeof(IServerManagerControllingService))]
sealed class ServerManagerControllingService : IServerManagerControllingService
{
    readonly Dictionary<(string Host, int Port), ServerManagerControl> controls = new();

    public async Task<ServerManagerControl> GetServerManagerControlAsync(string host, int port = 7100)
    {
        var key = (host, port);
        
        if (!this.controls.ContainsKey(key))
        {
            var control = new ServerManagerControl();
            // The connection is made outside the lock, so two callers asking for the same key may
            // both connect. The lock below decides which control is kept.
            await control.ConnectAsync(host, port).ConfigureAwait(false);
            bool added;
            lock (this.controls)
            {
                added = !this.controls.ContainsKey(key);
                if (added) this.controls.Add(key, control);
            }
            // Another caller stored a control for this key in the meantime, so this duplicate is
            // disconnected and the stored control is returned.
            if (!added)
            {
                await control.DisconnectAsync().ConfigureAwait(false);
            }
        }
        return this.controls[key];
    }

    public ServerManagerControl[] GetServerManagerControls()
    {
        return this.controls.Values.ToArray();
    }

    public async Task RemoveServerManagerControl(string host, int port = 7100)
    {
        var key = (host, port);
        if (this.controls.ContainsKey(key))
        {
            await this.controls[key].DisconnectAsync().ConfigureAwait(false);
            this.controls.Remove(key);
        }
    }
}
