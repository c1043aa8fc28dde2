/*
 * Looks up reflection handles for ServiceUri.Create, ChannelClient.CreateChannel and
 * string.IsNullOrEmpty, keeping each in a static field so later calls skip the lookup. Method
 * names come from the MethodName enum through ToString, so each member must spell its target
 * exactly.
 */
namespace RaldeRen.Communication.NetCommands.Builder;

using System;
using System.Reflection;
using RaldeRen.Communication.NetCommand;

public static class MethodHelper
{
    internal enum MethodName { IsNullOrEmpty, Create, CreateChannel }

    private static MethodInfo serviceUriGetCreateMethod;
    /// <summary>
    /// The cached field holds the open generic Create(string), and each call closes it over
    /// genericType. If no public static overload is found, null is returned and the lookup runs
    /// again next time.
    /// </summary>
    public static MethodInfo ServiceUriGetCreateMethod(Type genericType)
    {
        if (serviceUriGetCreateMethod is not null)
            return serviceUriGetCreateMethod.MakeGenericMethod(genericType);

        var type = typeof(ServiceUri);

        serviceUriGetCreateMethod = type.GetMethod(MethodName.Create.ToString(), BindingFlags.Public | BindingFlags.Static, null, [typeof(string)], null);
        if (serviceUriGetCreateMethod is null)
            return null;

        return serviceUriGetCreateMethod.MakeGenericMethod(genericType);
    }

    #region Reflection Caching and helper

    private static MethodInfo channelClientGetCreateChannelMethod;
    /// <summary>
    /// With ??=, a null lookup result is not kept and will be retried.
    /// </summary>
    public static MethodInfo ChannelClientGetCreateChannelMethod() =>
        channelClientGetCreateChannelMethod ??= typeof(ChannelClient).GetMethod(MethodName.CreateChannel.ToString());

    private static MethodInfo stringGetIsNullOrEmptyMethod;
    public static MethodInfo StringGetIsNullOrEmptyMethod() =>
        stringGetIsNullOrEmptyMethod ??= typeof(string).GetMethod(MethodName.IsNullOrEmpty.ToString(), BindingFlags.Public | BindingFlags.Static);

    #endregion
}
