/*
 * Exposes the read-only port, directory, cache switch and identifier of a web host.
 */
using System;

namespace RaldeRen.WebHosting
{
    public interface IWebHostParameters
    {
        int Port { get; }
        string Directory { get; }
        bool DisableCache { get; }

        Guid Guid { get; }
    }
}
