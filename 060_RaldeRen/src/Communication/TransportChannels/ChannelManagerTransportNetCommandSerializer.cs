/*
 * Extends the net-command serializer with the channel-manager transport types: client and channel
 * info, posted-byte data and its type, the connection-state and unregister-mode enums, and the
 * event-argument types. The TCP endpoint uses one instance for its command factory and for its
 * outgoing events.
 */
using RaldeRen.Communication.NetCommand.Commands;

namespace RaldeRen.Communication.TransportChannels
{
	internal class ChannelManagerTransportNetCommandSerializer : NetCommandSerializer
	{
		protected override void OnAddInterfaceTypes (KnownTypeCache typeCache)
		{
			typeCache.AddType<ClientInfoTransport> ();
			typeCache.AddType<ChannelInfoTransport> ();
			typeCache.AddType<SendOrPostBytesDataTransport> ();
			typeCache.AddType<SendOrPostBytesDataType> ();
			typeCache.AddType<ConnectionState> ();
			typeCache.AddType<ChannelUnregisterMode> ();

			typeCache.AddType<ChannelRegisteredEventArgsTransport> ();
			typeCache.AddType<ChannelUnregisteredEventArgsTransport> ();
			typeCache.AddType<ClientConnectedEventArgsTransport> ();
			typeCache.AddType<ClientJoinedEventArgsTransport> ();
			typeCache.AddType<ClientLeftEventArgsTransport> ();
			typeCache.AddType<ClientDisconnectedEventArgsTransport> ();
		}
	}
}
