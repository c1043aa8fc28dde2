/*
 * Asynchronous server stub for IRuntimeServerManager that adds nothing to its base class, so every
 * command uses the inherited handling.
 */
using RaldeRen.Communication.NetCommand;
using RaldeRen.RuntimeManagement;

namespace RaldeRen.Communication
{
    public class RuntimeServerManagerStub : AsyncNetCommandServiceServer<ServerProjectManagerNetCommandSerializer, IRuntimeServerManager, ServerProjectManagerCommand>
    {
        public RuntimeServerManagerStub(IRuntimeServerManager serviceInstance) : base(serviceInstance)
        {
            
        }
    }
}
