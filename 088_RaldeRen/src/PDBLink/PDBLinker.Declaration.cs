using RaldeRen.RemoteService;
using RaldeRen.Runtime;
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
