/*
 * Closes NetCommandBase<> over the given command enum, for example MyCommands gives
 * NetCommandBase<MyCommands>.
 */
using System;
namespace RaldeRen.Communication.NetCommands.Builder
{
    using RaldeRen.Communication.NetCommand;

    static class Types
    {
        public static Type NetCommandBase(Type commandEnumType)
        {
            return typeof(NetCommandBase<>).MakeGenericType(commandEnumType);
        }
    }
}
