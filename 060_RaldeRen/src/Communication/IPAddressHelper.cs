using System;
using System.Linq;
using System.Net;

namespace RaldeRen.Communication
{
	/// <summary>
	/// IPAddressHelper helps using/checking IP Addresses.
	/// </summary>
	public class IPAddressHelper
	{
		/// <summary>
		/// Checks if the hostname or address going to be processed points to the localhost.
		/// </summary>
		public static bool IsLocalhost(String hostNameOrAddress)
		{
			// by default, localhost is used
			if (String.IsNullOrEmpty(hostNameOrAddress))
				return true;

			// just to make sure...
			try
			{
				// check if the address belongs to this PC
				IPAddress ipAdress;
				// Only literal IP addresses take this branch; host names are compared by text
				// below.
				if (IPAddress.TryParse(hostNameOrAddress, out ipAdress))
				{
					if (IPAddress.IsLoopback(ipAdress))
						return true;

					// An empty host name asks DNS for this machine's own addresses.
					return Dns.GetHostAddresses(String.Empty).Any(localIp => localIp.Equals(ipAdress));
				}

				// Host names are compared without a DNS lookup, so an alias for this machine that
				// is neither "localhost" nor the machine name counts as remote.
				return String.Equals(hostNameOrAddress, "localhost", StringComparison.CurrentCultureIgnoreCase) ||
					   String.Equals(hostNameOrAddress, Environment.MachineName, StringComparison.CurrentCultureIgnoreCase);
			}
			catch { }

			// we're not local...
			return false;
		}
	}
}
