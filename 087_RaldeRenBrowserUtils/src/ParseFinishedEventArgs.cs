using System;
using System.Collections.Generic;
using MelveLor.Browser.Shared;

namespace RaldeRen.Browser.Utils
{
    /// <summary>
    /// The result of parsing a controller's symbol file: the branch tree, the structures and the
    /// item ids by alias.
    /// </summary>
    public class ParseFinishedEventArgs : EventArgs
    {
        public Dictionary<string, string> ItemIDs { get; set; }
        public Branch RootBranch { get; set; }
        public List<StructureInfo> Structures { get; set; }
    }
}
