// Stand-in for the connection points (IConnectionPointContainer/IConnectionPoint) of the native
// runtime's COM objects: the event sinks advised per event interface, called back by the
// stand-in's objects.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices.ComTypes;

namespace RaldeRen.Server.Native
{
    internal sealed class ConnectionPoints : IConnectionPointContainer
    {
        private readonly Dictionary<Guid, ConnectionPoint> points = new Dictionary<Guid, ConnectionPoint>();

        public ConnectionPoints(params Type[] eventInterfaces)
        {
            foreach (var type in eventInterfaces)
            {
                points[type.GUID] = new ConnectionPoint(this, type.GUID);
            }
        }

        /// <summary>The sinks advised for the event interface T.</summary>
        public T[] Sinks<T>() where T : class
        {
            return points.TryGetValue(typeof(T).GUID, out var point) ? point.Sinks.OfType<T>().ToArray() : new T[0];
        }

        public void EnumConnectionPoints(out IEnumConnectionPoints ppEnum)
        {
            // Throws where COM hands back an enumerator of the connection points.
            throw new NotImplementedException();
        }

        public void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP)
        {
            // An unknown interface gives null, not the CONNECT_E_NOCONNECTION failure of COM.
            ppCP = points.TryGetValue(riid, out var point) ? point : null;
        }

        private sealed class ConnectionPoint : IConnectionPoint
        {
            private readonly IConnectionPointContainer container;
            private readonly Guid iid;
            private readonly Dictionary<int, object> sinks = new Dictionary<int, object>();
            private int nextCookie;

            public ConnectionPoint(IConnectionPointContainer container, Guid iid)
            {
                this.container = container;
                this.iid = iid;
            }

            public object[] Sinks
            {
                get
                {
                    lock (sinks)
                    {
                        return sinks.Values.ToArray();
                    }
                }
            }

            public void GetConnectionInterface(out Guid pIID) => pIID = iid;

            public void GetConnectionPointContainer(out IConnectionPointContainer ppCPC) => ppCPC = container;

            public void Advise(object pUnkSink, out int pdwCookie)
            {
                lock (sinks)
                {
                    pdwCookie = ++nextCookie;
                    // Any sink is stored unchecked, where COM's Advise fails with
                    // CONNECT_E_CANNOTCONNECT if the sink lacks the event interface.
                    sinks[pdwCookie] = pUnkSink;
                }
            }

            public void Unadvise(int dwCookie)
            {
                lock (sinks)
                {
                    sinks.Remove(dwCookie);
                }
            }

            public void EnumConnections(out IEnumConnections ppEnum)
            {
                throw new NotImplementedException();
            }
        }
    }
}
