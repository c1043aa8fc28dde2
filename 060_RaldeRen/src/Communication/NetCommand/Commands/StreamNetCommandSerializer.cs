/*
 * Adds SeekOrigin to the known types, then runs the inherited registrations, which add AsyncStatus
 * and Exception.
 */
using System.IO;

namespace RaldeRen.Communication.NetCommand.Commands
{
    public abstract class StreamNetCommandSerializer : AsyncNetCommandSerializer
    {
        protected internal override void OnInternalAddInterfaceTypes(KnownTypeCache typeCache)
        {
            typeCache.AddType<SeekOrigin>();
            base.OnInternalAddInterfaceTypes(typeCache);
        }
    }
}
