/*
 * Event payload that carries a license object and a configuration string, each tagged with an
 * Order attribute.
 */
using System;
using RaldeRen.NetCommands;

namespace RaldeRen.LicenseManagement
{
    public class LicenseEventArgs : EventArgs
    {
        [Order(116)] public JsonLicense License { get; set; }

        [Order(122)] public string Configuration { get; set; }
    }
}
