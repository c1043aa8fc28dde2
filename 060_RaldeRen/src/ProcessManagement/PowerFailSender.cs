/*
 * Raises a power-fail signal from the sending side and waits until the consumer reports that it
 * has reached its safe state. FireEventAsync releases the quick or normal signal mutex on the
 * mutex thread, opens the Ready mutex and then waits on it there. Any other status releases no
 * signal but still waits for Ready.
 */
using System;
using System.Threading.Tasks;

namespace RaldeRen.ProcessManagement
{
    public class PowerFailSender : PowerFailEventHandler
    {
        public PowerFailSender(Guid serverGuid)
            : base(serverGuid, true)
        {
            TraceSource.WriteLine(Diagnostics.DebugTraceLevel.Informational, PowerFailTraceGroups.ObjectGeneration, $"Created power-fail sender instance (Guid={serverGuid})");
        }

        public async Task FireEventAsync(PowerFailStatus status)
        {
            TraceSource.WriteLine(Diagnostics.DebugTraceLevel.Informational, PowerFailTraceGroups.Event, "Fireing power-fail event: " + status);
            if (status == PowerFailStatus.QuickPowerDown)
            {
                await this.RunOnMutexThreadAsync(() => this.SignalPowerfailQuick.ReleaseMutex()).ConfigureAwait(false);
            }
            else if (status == PowerFailStatus.PowerDown)
            {
                await this.RunOnMutexThreadAsync(() => this.SignalPowerfail.ReleaseMutex()).ConfigureAwait(false);
            }

            // Ready is opened only at this point, when the consumer has already created it at its
            // own initialization and holds it.
            await this.CreateResultHandlerAsync().ConfigureAwait(false);

            // Blocks the mutex thread, not the caller, until the consumer releases Ready after
            // reaching the safe state, then hands Ready back on that same thread.
            await this.RunOnMutexThreadAsync(() =>
            {
                this.PowerfailReady.WaitOne();
                this.PowerfailReady.ReleaseMutex();
            }).ConfigureAwait(false);
        }
    }
}
