/*
 * Resolves, during type initialization, the MethodInfo handles used to call command and serializer
 * members by reflection. Each name is taken from the private MethodName enum, so renaming a target
 * method needs the matching enum member renamed too.
 */
namespace RaldeRen.Communication.NetCommands.Builder;

using System;
using System.Reflection;
using RaldeRen.Communication.NetCommand.Commands;
using static RaldeRen.Communication.NetCommand.Commands.NetCommandSerializer;

internal static class MethodInfos
{
    private enum MethodName { GetReturnValue, AddType, OnAddInterfaceTypes, OnFunctionReceived }

    internal static readonly MethodInfo NetCommandGeneric_GetReturnValue = typeof(INetCommandGeneric).GetMethod(MethodName.GetReturnValue.ToString());
    /// <summary>
    /// Selects the AddType overload whose only parameter is a bool.
    /// </summary>
    internal static readonly MethodInfo KnownTypeCache_AddType = typeof(KnownTypeCache).GetMethod(MethodName.AddType.ToString(), [typeof(bool)]);
    /// <summary>
    /// A lookup that finds nothing leaves this field null instead of throwing.
    /// </summary>
    internal static readonly MethodInfo NetCommandSerializer_OnAddInterfaceTypes = typeof(NetCommandSerializer).GetMethod(MethodName.OnAddInterfaceTypes.ToString(), BindingFlags.Instance | BindingFlags.NonPublic);
    internal static readonly MethodInfo AsyncNetCommandSerializer_OnAddInterfaceTypes = typeof(AsyncNetCommandSerializer).GetMethod(MethodName.OnAddInterfaceTypes.ToString(), BindingFlags.Instance | BindingFlags.NonPublic);
    /// <summary>
    /// Unlike the fields above, this is looked up on each call, on whatever type is passed.
    /// </summary>
    public static MethodInfo OnFunctionReceived(Type typeContainingMethod) => typeContainingMethod.GetMethod(MethodName.OnFunctionReceived.ToString(), BindingFlags.Instance | BindingFlags.NonPublic);
}
