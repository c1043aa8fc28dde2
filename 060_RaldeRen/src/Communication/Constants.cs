using System;

namespace RaldeRen.Communication
{
	/// <summary>
	/// Contains common constants for the Communication namespaces.
	/// </summary>
	public class Constants
	{
		#region fields

		/// <summary>
		/// Gets the default named pipe name used by the framework.
		/// You can use this in conjunction with the the ChannelManagerTransportFatoryNamedPipes to ensure
		/// backward compatibility.
		/// </summary>
		/// <returns>The default, historical named pipe name.</returns>
		public static readonly String DefaultPipeName = "RaldeRen.Communication.ChannelManagerTransportNamedPipe";

		/// <summary>
		/// Gets the default TCP port used by the framework.
		/// </summary>
		/// <returns>The default tcp port.</returns>
		public static readonly int DefaultTcpPort = 7100;
		/// <summary>
		/// Default port for SSL connections, one above the plain TCP default.
		/// </summary>
		public static readonly int DefaultSslPort = 7101;

		/// <summary>
		/// Gets the default timespan used for debuggin
		/// </summary>
		public static readonly TimeSpan DebugTimeoutInfinite = TimeSpan.FromMilliseconds(Int32.MaxValue);

		/// <summary>
		/// Gets the message to be used for a broadcast message.
		/// </summary>
		public static readonly String BroadcastMessage = "GetDeviceSettings";

		/// <summary>
		/// Gets the default timespan used for trying to connect to a server.
		/// </summary>
		public static readonly TimeSpan DefaultConnectTimeout = TimeSpan.FromSeconds(15);

		/// <summary>
		/// Gets the default timespan used for sending a command to a server.
		/// </summary>
		public static readonly TimeSpan DefaultCommandTimeout = TimeSpan.FromSeconds(5);
		#endregion
	}
}
