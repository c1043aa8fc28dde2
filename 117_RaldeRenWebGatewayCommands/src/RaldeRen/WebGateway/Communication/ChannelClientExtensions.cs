/*
 * Reports whether a channel client has registered a channel whose URI equals the service URI built
 * from an interface type; a null client yields false.
 */
using System;
using System.Linq;
using RaldeRen.Communication;
using RaldeRen.Communication.NetCommand;

namespace RaldeRen.WebGateway.Communication
{
	internal static class ChannelClientExtensions
	{
		public static bool IsChannelRegistered(this ChannelClient channelClient, Type interfaceType)
		{
			if (channelClient == null)
			{
				return false;
			}

			Uri channelUri = ClientExtensions.CreateServiceUri(interfaceType);
			return channelClient.RegisteredChannels.Any(ci => ci.ChannelUri == channelUri);
		}
	}
}
