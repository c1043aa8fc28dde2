using System;
using System.Net;

namespace RaldeRen.PDBLink
{
  /// <summary>
  /// Helper class containing methods that check if a server running on a machine
  /// is running locally
  /// </summary>
  public class IPAddressHelper
  {
    /// <summary>
    /// Checks if the given machine is considered to be remote
    /// </summary>
    /// <param name="machine">hostname or ip address of the machine to check</param>
    /// <returns>true if it is remote, false if it is local</returns>
    public static bool IsRemoteMachine(string machine)
    {
      // Null or empty input counts as local, so it is reported as not remote.
      return !IsLocalhost(machine);
    }

    /// <summary>
    /// Checks if the given hostname is considered to be local
    /// </summary>
    /// <param name="hostNameOrAddress">The hostname or ip address to check</param>
    /// <returns>True if the passed in hostname or address is local, otherwise false</returns>
    public static bool IsLocalhost(string hostNameOrAddress)
    {
      // An empty name is treated as this machine, so this returns true for null and empty strings.
      if (string.IsNullOrEmpty(hostNameOrAddress))
      {
        return true;
      }
      try
      {
        IPAddress parsedAddress;
        if (IPAddress.TryParse(hostNameOrAddress, out parsedAddress))
        {
          if (IPAddress.IsLoopback(parsedAddress))
          {
            return true;
          }
          // Passing an empty string makes Dns return the local host's own addresses, so a literal
          // IP of any local adapter counts as local.
          foreach (var hostAddress in Dns.GetHostAddresses(String.Empty))
          {
            if (hostAddress.Equals(parsedAddress))
            {
              return true;
            }
          }
        }
        else
        {
          // Names are compared as text only, without a DNS lookup.
          if (string.Equals(hostNameOrAddress, "localhost", StringComparison.CurrentCultureIgnoreCase))
          {
            return true;
          }

          if (string.Equals(hostNameOrAddress, Environment.MachineName, StringComparison.CurrentCultureIgnoreCase))
          {
            return true;
          }
        }
      }
      catch
      {
      }
      // Lookup failures are swallowed and end here, so an unresolvable address counts as remote.
      return false;
    }
  }
}
