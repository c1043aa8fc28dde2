using System;
using System.Collections;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Remoting.Services;
using System.Security.Principal;

namespace RaldeRen.SyncServer
{
    /// <summary>
    /// Manages the server side TcpChannel that exposes the sync connection endpoint
    /// and forwards its calls to the backend connection.
	/// </summary>
	public class BackendConnectionManager
	{
		/// <summary>
		/// These statics are shared with every SyncConnection instance, which the remoting layer
		/// creates by type without passing any arguments.
		/// </summary>
		private static ISyncConnection theBackendConnection;
         private static string theLocalMachine;

    	  /// <summary>
        /// Create a net.tcp channel to use for the connection to the backend server                
        /// </summary>
        public static void Initialize(ISyncConnection connection, string localMachine, int localPort, uint timeout)
        {
            // The statics are set before the channel check, so calling Initialize again replaces
            // the backend and machine name even when the channel already exists.
            theBackendConnection = connection;
            theLocalMachine = localMachine;

            // Register tracking handler to replace the machine name in marshaled object references with the local machine name
            TrackingServices.RegisterTrackingHandler(new TrackingHandler());

            string channelName = String.Format("RaldeRen.Redundancy.Sync");
            TcpChannel chan = ChannelServices.GetChannel(channelName) as TcpChannel;
            // The channel and the well-known type are registered only when no channel with this
            // name exists, so a repeated Initialize keeps the earlier port and timeout.
            if (chan == null)
            {
                BinaryServerFormatterSinkProvider prov = new BinaryServerFormatterSinkProvider();
                prov.TypeFilterLevel = TypeFilterLevel.Low;
                BinaryClientFormatterSinkProvider clientProv = new BinaryClientFormatterSinkProvider();

                // We need to grant access to network clients or nobody will be able to access our remoted object
                IdentityReference worldIdentity = new SecurityIdentifier(WellKnownSidType.WorldSid, null);
                // Translate gives the account name of the world SID, because authorizedGroup takes
                // a group name rather than a SID.
                NTAccount worldAcct = (NTAccount)worldIdentity.Translate(typeof(NTAccount));

                // create and register new channel
                var ccBack = new Hashtable();
                ccBack["impersonationLevel"] = "None";
                ccBack["authorizedGroup"] = worldAcct.Value;
                ccBack["name"] = channelName;
                ccBack["port"] = localPort;
			    ccBack["timeout"] = timeout;
                // The second argument is ensureSecurity, and false registers the channel without
                // channel security.
                ChannelServices.RegisterChannel(new TcpChannel(ccBack, clientProv, prov), false);

                // Expose an object for clients to connect with
                RemotingConfiguration.RegisterWellKnownServiceType(typeof(SyncConnection), "Redundancy.rem", WellKnownObjectMode.Singleton);
            }
        }

        /// <summary>
        /// Only the channel is removed here, while the well-known type and tracking handler stay
        /// registered. After this, forwarded calls get default results because the backend is null.
        /// </summary>
        public static void Terminate()
        {
            theBackendConnection = null;

            string channelName = String.Format("RaldeRen.Redundancy.Sync");
            TcpChannel chan = ChannelServices.GetChannel(channelName) as TcpChannel;
            if (chan != null)
            {
                ChannelServices.UnregisterChannel(chan);
            }
        }

        public static ISyncConnection BackendConnection
        {
            get 
            { 
                return theBackendConnection;
            }
         }

         public static string LocalMachine
         {
            get { return theLocalMachine; }
         }
    }

}
