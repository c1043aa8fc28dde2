/*
 * Carries a certificate and the kind of change made to it, as data passed with an event.
 */
using System;

using RaldeRen.NetCommands;

namespace RaldeRen.Runtime.OpcUa
{
    public class RemCertifacteEventArgs : EventArgs
    {
        [Order(8)]
        public RemCertifacteChangeAction ChangeAction { get; set; }

        [Order(10)]
        public RemCertificateInformation Certificate { get; set; }
    }
}
