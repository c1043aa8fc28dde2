/*
 * Authorization checks driven by AuthorizeAttribute on service interfaces. The attributes of an
 * interface and of each of its methods and events are read by reflection once per type and cached.
 * The Check methods use this cache to decide whether a user may use an interface or call a member.
 * RegisterInterface merges the interface attributes into one set of roles, URIs and a local flag,
 * and registers the channel with them.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using RaldeRen.Communication.NetCommand;
using RaldeRen.Diagnostics.Communication;
using RaldeRen.Extensions;

namespace RaldeRen.Communication.Authorization;

public static class AuthorizationExtensions
{
    /// <summary>
    /// MembersAttributes is keyed by method or event name, so overloads share one entry.
    /// </summary>
    public class AuthorizationInfos
    {
        public AuthorizeAttribute[] InterfaceAttributes { get; set; }

        public Dictionary<string, AuthorizeAttribute[]> MembersAttributes { get; } = new();
    }

    /// <summary>
    /// GetOrAdd builds the entry on first use of a type; under concurrent first use the factory may
    /// run more than once, but only one result is stored.
    /// </summary>
    private static readonly ConcurrentDictionary<Type, AuthorizationInfos> authorizationsByInterfaceType = new();

    private static HashSet<Uri> skipAuthorizationChannels = new HashSet<Uri>(
        [
        ClientExtensions.CreateServiceUri(typeof(IDebugTrace)), // usd in log analyzer, do not break built-in support for dev ide

        ClientExtensions.CreateServiceUri(typeof(IDebugTraceConfiguration)), // used in log analyzer, do not break built-in support for dev ide

        ClientExtensions.CreateServiceUri(typeof(IClientAuthorization)), // needed for self authorizaiton

        ClientExtensions.CreateServiceUri(typeof(IUserAuthentication)), // needed for user login
    ]);



    public static bool NeedsAuthorization(this Uri channelUri)
    {
        return !skipAuthorizationChannels.Contains(channelUri);
    }

    /// <summary>
    /// The order of the checks is: user needs no authorization, channel is exempt, member has no
    /// entry, member has no attributes; any of these allows the call.
    /// </summary>
    public static bool CheckMethodAuthorized<TItf>(this ChannelInfo channelInfo, string commandName, IUserInfo userInfo)
    {
        if (!userInfo.IsAuthorizationRequired)
        {
            return true;
        }

        if (!NeedsAuthorization(channelInfo.ChannelUri))
        {
            return true;
        }

        AuthorizationInfos authorizationInfos = authorizationsByInterfaceType.GetOrAdd(typeof(TItf), CreateAuthorizationInfos);
        if (!authorizationInfos.MembersAttributes.TryGetValue(commandName, out AuthorizeAttribute[] attributes))
        {
            return true;
        }

        // Attributes are combined with OR: with [Authorize(Role=Admin)] and
        // [Authorize(Role=View)], a View user passes on the second one.
        if (attributes.IsNullOrEmpty() || attributes.Any(a => a.AuthorizeMethodInvocation(userInfo, channelInfo)))
        {
            return true;
        }

        return false;
    }

    public static bool CheckInterfaceAuthorized<TItf>(this ChannelInfo channelInfo, IUserInfo userInfo)
    {
        if (!userInfo.IsAuthorizationRequired)
        {
            return true;
        }

        if (!NeedsAuthorization(channelInfo.ChannelUri))
        {
            return true;
        }

        AuthorizationInfos authorizationInfos = authorizationsByInterfaceType.GetOrAdd(typeof(TItf), CreateAuthorizationInfos);
        if (authorizationInfos.InterfaceAttributes.IsNullOrEmpty() || authorizationInfos.InterfaceAttributes.Any(a => a.AuthorizeMethodInvocation(userInfo, channelInfo)))
        {
            return true;
        }

        return false;
    }

    public static AuthorizationInfos CreateAuthorizationInfos(this Type t)
    {
        AuthorizationInfos ai = new AuthorizationInfos();

        IEnumerable<AuthorizeAttribute> iAttributes = t.GetCustomAttributes<AuthorizeAttribute>();
        ai.InterfaceAttributes = iAttributes.ToArray();

        foreach (MethodInfo method in t.GetMethods())
        {
            IEnumerable<AuthorizeAttribute> methodAttributes = method.GetCustomAttributes<AuthorizeAttribute>();
            // Dictionary.Add throws ArgumentException when a name appears twice, such as
            // overloaded methods or an event with a method's name, so such members make the
            // interface fail here.
            ai.MembersAttributes.Add(method.Name, methodAttributes.ToArray());
        }

        foreach (EventInfo ev in t.GetEvents())
        {
            IEnumerable<AuthorizeAttribute> eventAttributes = ev.GetCustomAttributes<AuthorizeAttribute>();
            ai.MembersAttributes.Add(ev.Name, eventAttributes.ToArray());
        }

        return ai;
    }

    public static void RegisterInterface<TItf>(this OwnerChannelConnection channel, ChannelUnregisterMode unregisterMode)
    {
        // Registration without authorization is used when the client needs no authentication or
        // the channel is exempt.
        if (!channel.Client.IsAuthentificationRequired || !NeedsAuthorization(channel.ChannelUri))
        {
            channel.Register(unregisterMode);
            return;
        }

        Type itfType = typeof(TItf);

        AuthorizationRoles roles = AuthorizationRoles.None;

        List<Uri> allowedUris = new List<Uri>();

        bool localOnly = false;

        AuthorizationInfos authorizationInfos = authorizationsByInterfaceType.GetOrAdd(itfType, CreateAuthorizationInfos);
        if (authorizationInfos.InterfaceAttributes.IsNullOrEmpty())
        {
            channel.Register(unregisterMode);
            return;
        }

        // For example, {Role=View} and {Role=Config, Uri="urn:a", Local=true} give roles
        // View|Config (3), allowed URIs [urn:a] and localOnly true.
        foreach (AuthorizeAttribute authorizeAttribute in authorizationInfos.InterfaceAttributes)
        {
            if (authorizeAttribute.Role != AuthorizationRoles.None)
            {
                roles |= authorizeAttribute.Role;
            }

            // A null or unparsable Uri adds nothing, so attributes that only set a role contribute
            // no URI.
            if (Uri.TryCreate(authorizeAttribute.Uri, UriKind.RelativeOrAbsolute, out Uri uri))
            {
                allowedUris.Add(uri);
            }

            localOnly |= authorizeAttribute.Local;
        }

        channel.RegisterWithAuthorization(unregisterMode, roles, allowedUris.ToArray(), localOnly);
    }
}
