/*
 * Holds two client settings: a session timeout and a subscription lifetime.
 */
namespace FAST.UI.Communication.OPCUA
{
	public class ClientSettings
	{
		public int SessionTimeout { get; set; }

		public double SubscriptionLifetime { get; set; }
	}
}
