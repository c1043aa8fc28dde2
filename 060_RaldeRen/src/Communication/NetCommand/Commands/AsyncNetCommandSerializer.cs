/*
 * Registers AsyncStatus and Exception in the known-type cache, then lets the base serializer add
 * its own types.
 */
using System;

namespace RaldeRen.Communication.NetCommand.Commands
{
    public abstract class AsyncNetCommandSerializer : NetCommandSerializer
    {
        protected internal override void OnInternalAddInterfaceTypes(KnownTypeCache typeCache)
        {
            typeCache.AddType<AsyncStatus>();
            typeCache.AddType<Exception>();
            base.OnInternalAddInterfaceTypes(typeCache);
        }
    }
}
