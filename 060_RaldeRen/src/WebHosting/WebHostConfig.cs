using System;
using RaldeRen.NetCommands;

namespace RaldeRen.WebHosting
{
    /// <summary>
    /// A web server the Server Manager is asked to host: the directory it serves on a port. A
    /// persistent one is saved with the Server Manager's settings and hosted again at its start.
    /// </summary>
    public class WebHostConfig
    {
        [Order(1)]
        public string Directory { get; set; }

        [Order(2)]
        public int Port { get; set; }

        [Order(3)]
        public string Owner { get; set; }

        [Order(4)]
        public string CertificateThumbprint { get; set; }

        [Order(5)]
        public bool DisableCache { get; set; }

        [Order(6)]
        public bool IsPersistent { get; set; }

        public override string ToString() => $"{Directory}:{Port}";
    }

    /// <summary>
    /// What a client learns about a hosted web server.
    /// </summary>
    public class WebHostInfo
    {
        [Order(1)]
        public string Directory { get; set; }

        [Order(2)]
        public int Port { get; set; }

        [Order(3)]
        public string Owner { get; set; }

        [Order(4)]
        public bool IsSecure { get; set; }
    }

    public class WebHostChangedEventArgs : EventArgs
    {
        [Order(1)]
        public WebHostChangedChangeCause Cause { get; set; }

        [Order(2)]
        public WebHostConfig Config { get; set; }
    }
}
