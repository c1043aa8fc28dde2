/*
 * Runtime host contract exposing environment directories, a channel manager client and posting
 * named command events for a client id.
 */
using RaldeRen.Communication;
using RaldeRen.RuntimeManagement;

namespace RaldeRen.Runtime {
	public interface IRuntimeHost {
		RemSpecialFolderValue[] EnvironmentDirectories { get; }

		ChannelClient ChannelManagerClient { get; }

        bool PostServerAdapterNetCommandEvent(string eventName, System.Guid clientId, System.EventArgs args);
    }
}
