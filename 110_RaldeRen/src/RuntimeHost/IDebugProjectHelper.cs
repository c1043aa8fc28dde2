/*
 * Sets the debug project asynchronously over a given channel client.
 */
using System.Threading.Tasks;
using RaldeRen.Communication;

namespace RaldeRen.RuntimeHost
{
    internal interface IDebugProjectHelper
    {
        Task SetDebugProjectAsync(AsyncChannelClient channelClient);
    }
}
