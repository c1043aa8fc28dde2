using System.Collections.Generic;

// Domain object not threadsafe! Eventually lock client functions
// which change the internal lists. Readonly methods do no lock!

namespace RaldeRen.Diagnostics
{
    /// <summary>
    /// Keyed lookup by string sits beside index access from IList.
    /// </summary>
    public interface IDebugTraceFlagInfoList : IList<DebugTraceFlagInfo>, System.Collections.IList
    {
        string ModuleName { get; }

        bool Contains(string key);

        DebugTraceFlagInfo this[string key] { get; }
    }
}
