/*
 * Power failure configuration holding a signal mutex name, a runtime behaviour and a thread
 * priority, which default to "PowerIsDown", Stop and AboveNormal.
 */
using System.Runtime;
using System.Threading;

namespace RaldeRen.ProjectFileModel.PowerFailure
{
    public class FastPowerFailureConfig : PowerFailureConfig
    {
        public FastPowerFailureConfig()
        {
            SignalMutextName = "PowerIsDown";
            RuntimeBehavior = PowerFailureRuntimeBehavior.Stop;
            ThreadPriority = ThreadPriority.AboveNormal;
        }


        public string SignalMutextName { get; set; }
        public PowerFailureRuntimeBehavior RuntimeBehavior { get; set; }
        public ThreadPriority ThreadPriority { get; set; }
    }
}
