using RaldeRen.Communication;
using RaldeRen.Diagnostics;

namespace RaldeRen.Runtime
{
	/// <summary>
	/// This interface represents a raldeRen runtime host.
	/// </summary>
	public interface IRuntimeHost
	{
		/// <summary>
		/// Gets the local channel manager client.
		/// </summary>
		ChannelClient ChannelManagerClient { get; }

		/// <summary>
		/// Gets the host configuration.
		/// </summary>
		IHostConfiguration HostConfiguration { get; }
	}
}
