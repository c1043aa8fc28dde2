/*
 * Empty system type that LMHService passes as the system type argument of its runtime server.
 */
using RaldeRen.Runtime;

namespace EASY.UI.Configuration
{
    public class LMHSystem : RaldeRen.ProjectFileModel.Internals.SystemBase
    {
        public LMHSystem() : base()
        {
        }
    }
}
