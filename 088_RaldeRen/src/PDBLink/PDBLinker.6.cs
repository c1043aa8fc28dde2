using RaldeRen.Runtime.Resources;
using RaldeRen.RemoteService;
using RaldeRen.BaseResources;
using RaldeRen.Runtime;
using RaldeRen.Runtime.SourceTraceLog;
using RaldeRen.RuntimeManagement;

namespace RaldeRen.PDBLink
{
    /// <summary>
    /// Client-side PDB linker.
    /// </summary>
    public partial class PDBLinker : IPDBLinkRun, IPDBLinkBase, IPDBLinkEvents, IPDBLinkEventForwarder
    {
    }
}
