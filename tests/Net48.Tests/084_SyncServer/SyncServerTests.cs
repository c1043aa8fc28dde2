/*
 * Runs a redundancy partner in a separate AppDomain that calls the sync server over a loopback TCP
 * remoting channel. It checks that each call reaches the backend handed to Initialize, in order
 * and with its arguments, and that Terminate closes the endpoint. The backend records each call as
 * a string. The partner returns the joined results, or the name of the exception it caught.
 * Initialize must come before the partner's first call, and Terminate makes later calls fail.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using RaldeRen.SyncServer;
using Xunit;

namespace Net48.Tests.SyncServer
{
    public class SyncServerTests
    {
        /// <summary>The backend the host hands to Initialize; it records what the partner sends.</summary>
        private class Backend : MarshalByRefObject, ISyncConnection
        {
            public readonly List<string> Calls = new List<string>();
            public int RedGetSystemState() { Calls.Add("state"); return 3; }
            public bool RedSetValue(int varNo, object value, DateTime timeStamp) { Calls.Add("set " + varNo + "=" + value + "@" + timeStamp.Ticks); return true; }
            public int RedGetVarNo(string varName) { Calls.Add("varno " + varName); return 17; }
            public bool RedAcknowledgeAlarm(int alarmNo, DateTime timeStamp) { Calls.Add("ack " + alarmNo + "@" + timeStamp.Ticks); return true; }
            public void ShutDown(int param) { Calls.Add("shutdown " + param); }
        }

        /// <summary>The redundancy partner: runs in its own AppDomain and calls over a TcpChannel.</summary>
        public class Partner : MarshalByRefObject
        {
            public string Call(string url, DateTime stamp)
            {
                // Channels are registered per AppDomain. The partner domain starts with none, so
                // its first call registers the client channel and later calls reuse it.
                if (ChannelServices.RegisteredChannels.Length == 0)
                    ChannelServices.RegisterChannel(new TcpClientChannel(), false);
                try
                {
                    // GetObject only builds a proxy; the connection happens on the first method
                    // call, so a closed endpoint shows up as an exception from these calls.
                    var sync = (ISyncConnection)Activator.GetObject(typeof(ISyncConnection), url);
                    return sync.RedGetSystemState() + " " + sync.RedSetValue(5, 42.5, stamp) + " "
                        + sync.RedGetVarNo("Tank.Level") + " " + sync.RedAcknowledgeAlarm(9, stamp);
                }
                catch (Exception e)
                {
                    return "failed: " + e.GetType().Name;
                }
            }
        }

        private static int FreePort()
        {
            // Binding to port 0 lets the system pick a free loopback port, which is released again
            // so the server can bind it.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        [Fact]
        public void PartnerCallsReachBackendOverLoopback_TerminateClosesEndpoint()
        {
            int port = FreePort();
            string url = "tcp://127.0.0.1:" + port + "/Redundancy.rem";
            var backend = new Backend();
            var stamp = new DateTime(2024, 5, 6, 7, 8, 9, DateTimeKind.Utc);
            var setup = new AppDomainSetup { ApplicationBase = System.IO.Path.GetDirectoryName(typeof(Partner).Assembly.Location) };
            AppDomain partnerDomain = AppDomain.CreateDomain("RedundancyPartner", null, setup);
            try
            {
                var partner = (Partner)partnerDomain.CreateInstanceAndUnwrap(typeof(Partner).Assembly.FullName, typeof(Partner).FullName);

                BackendConnectionManager.Initialize(backend, "127.0.0.1", port, 5000);
                // The backend's fixed answers produce 3, True, 17 and True; bool values print as
                // True.
                Assert.Equal("3 True 17 True", partner.Call(url, stamp));
                // Timestamps are compared by ticks, so the DateTime must cross the remoting
                // boundary with its ticks unchanged.
                Assert.Equal(new[] { "state", "set 5=42.5@" + stamp.Ticks, "varno Tank.Level", "ack 9@" + stamp.Ticks }, backend.Calls);

                BackendConnectionManager.Terminate();
                Assert.StartsWith("failed", partner.Call(url, stamp));
                // The failed call must not have reached the backend, so the count stays at the
                // four earlier calls.
                Assert.Equal(4, backend.Calls.Count);
            }
            finally
            {
                // Terminate runs again in finally so that the endpoint is closed and the partner
                // domain unloaded even when an assertion fails.
                BackendConnectionManager.Terminate();
                AppDomain.Unload(partnerDomain);
            }
        }
    }
}
