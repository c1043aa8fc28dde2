using System;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Services;
using System.Runtime.Remoting;

namespace RaldeRen.SyncServer
{
    /// <summary>
    /// Marshals the client side object and replaces the URL with another one that contains our machine name  
    /// which is needed to call back from the backend server to the primary or reduandantPartner.
    /// All other information, especialy port number and rootname stays untouched.
    /// </summary>
    class TrackingHandler : ITrackingHandler
    {
        /// <summary>
        /// Once registered, this handler runs for every object marshaled in the AppDomain, not only
        /// SyncConnection.
        /// </summary>
        public void MarshaledObject(object obj, ObjRef @or)
        {
            if (@or.ChannelInfo != null)
            {
                DumpChannelInfo(@or.ChannelInfo);
            }

            // Overwrite our host name we use for the local machine name - backend server cannot read it from this object!
            string machine = BackendConnectionManager.LocalMachine;

            // With no local machine name, the URLs keep the host that the channel chose.
            if (String.IsNullOrEmpty(machine)) return;

            // Change the reference for all tcp channels
            for (int i = @or.ChannelInfo.ChannelData.GetLowerBound(0); i <= @or.ChannelInfo.ChannelData.GetUpperBound(0); i++)
            {
                if (@or.ChannelInfo.ChannelData[i] is ChannelDataStore)
                {
                    // for multiple channels, this array will container all the URLs
                    ChannelDataStore store = (ChannelDataStore)@or.ChannelInfo.ChannelData[i];
                    string[] channelUris = store.ChannelUris;
                    for (int j = 0; j < channelUris.Length; j++)
                    {
                        string url = channelUris[j];
                        // Is this the right channel?
                        if (url.StartsWith("tcp://"))
                        {
                            // get positions
                            int startLocalMachinename = url.IndexOf("//") + "//".Length;
                            string newUrl = url.Substring(0, startLocalMachinename);
                            // add local machinename
                            newUrl += machine;
                            // add port and rootname 
                            startLocalMachinename = url.IndexOf(":", startLocalMachinename);
                            // Everything from the first ':' after the host is kept, so the port
                            // and URI stay as the channel set them.
                            newUrl += url.Substring(startLocalMachinename, url.Length - startLocalMachinename);
                            // reassign the URI
                            channelUris[j] = newUrl;
                        }
                    }
                }
            }

            if (@or.ChannelInfo != null)
            {
                DumpChannelInfo(@or.ChannelInfo);
            }
        }

        private void DumpChannelInfo(IChannelInfo info)
        {
            foreach (object ch in info.ChannelData)
            {
                if (ch is ChannelDataStore)
                {
                    ChannelDataStore store = (ChannelDataStore)ch;
                    string[] channelUris = store.ChannelUris;
                    foreach (string url in channelUris)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// References received from other processes are left unchanged.
        /// </summary>
        public void UnmarshaledObject(object obj, ObjRef @or)
        {
            if (@or.ChannelInfo != null)
            {
                DumpChannelInfo(@or.ChannelInfo);
            }
        }

        public void DisconnectedObject(object obj)
        {
        }
    }
}
