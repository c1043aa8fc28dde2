/*
 * Exposes the IPowerFailTrigger operations as a network command stub so remote callers can signal
 * power states. Each method forwards its fixed PowerFailStatus to the shared safe-state delegate
 * and returns that delegate's task unchanged.
 */
using System;
using System.Threading.Tasks;
using RaldeRen.Communication.NetCommand;
using RaldeRen.Communication.NetCommands.Builder;
using RaldeRen.ProcessManagement;

namespace RaldeRen.ServerManager
{
    internal class PowerFailTriggerServer : IPowerFailTrigger
    {
        internal INetCommandClient? NetCommandClientServer { get; private set; }

        private readonly Func<PowerFailStatus, Task> enterSafeStateFunc;

        internal PowerFailTriggerServer(Func<PowerFailStatus, Task> enterSafeStateFunc)
        {
            this.enterSafeStateFunc = enterSafeStateFunc;
            // The stub is created over this instance, and IsAvailable reports whether creation
            // produced a client.
            NetCommandClientServer = StubBuilder.CreateStub<IPowerFailTrigger>(this);
        }

        public Task QuickPowerDownAsync()
        {
            return enterSafeStateFunc(PowerFailStatus.QuickPowerDown);
        }

        public Task PowerDownAsync()
        {
            return enterSafeStateFunc(PowerFailStatus.PowerDown);
        }

        public Task PowerCriticalAsync()
        {
            return enterSafeStateFunc(PowerFailStatus.PowerCritical);
        }

        public Task PowerUpAsync()
        {
            return enterSafeStateFunc(PowerFailStatus.PowerUp);
        }

        public bool IsAvailable => NetCommandClientServer != null;
    }
}
