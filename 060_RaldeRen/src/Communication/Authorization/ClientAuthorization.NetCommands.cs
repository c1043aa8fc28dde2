/*
 * Client side of IClientAuthorization over net commands. The serializer registers the types that
 * are exchanged with the service, and the proxy turns each interface member into a command code
 * plus arguments.
 */
using RaldeRen.Communication.NetCommand;
using RaldeRen.Communication.NetCommand.Commands;

namespace RaldeRen.Communication.Authorization;

public class ClientAuthorizationNetCommandSerializer : AsyncNetCommandSerializer
{
    #region Overrides of AsyncNetCommandSerializer

    /// <summary>
    /// Registers AuthorizationRoles and the role-change event args with the known-type cache, so
    /// the roles result and the ClientUserRoleChanged payload are among the registered types.
    /// </summary>
    protected override void OnAddInterfaceTypes(NetCommandSerializer.KnownTypeCache typeCache)
    {
        typeCache.AddType<AuthorizationRoles>();
        typeCache.AddType<ClientUserRolesChangedEventArgs>();
    }
    #endregion
}

public class ClientAuthorizationProxy : RaldeRen.Communication.NetCommand.AsyncNetCommandServiceClient<ClientAuthorizationNetCommandSerializer, IClientAuthorization, ClientAuthorizationCommand>, IClientAuthorization
{
    /// <summary>
    /// Each method forwards its arguments unchanged to SendTask with the matching command code and
    /// returns the task of the reply.
    /// </summary>
    public System.Threading.Tasks.Task<System.Uri> GetClientUriAsync(System.Guid clientId)
    {
        return SendTask<System.Uri>(ClientAuthorizationCommand.GetClientUriAsync, clientId);
    }

    public System.Threading.Tasks.Task<AuthorizationRoles> GetClientUserRolesAsync(System.Guid clientId)
    {
        return SendTask<AuthorizationRoles>(ClientAuthorizationCommand.GetClientUserRolesAsync, clientId);
    }

    #region Implementation of IClientAuthorization

    public System.Threading.Tasks.Task SetChannelAuthenticationAsync(System.Uri channelUri, AuthorizationRoles roles, System.Uri[] applications, bool local)
    {
        return SendTask<AuthorizationRoles>(ClientAuthorizationCommand.SetChannelAuthenticationAsync, channelUri, roles, applications, local);
    }

    /// <summary>
    /// Adding or removing a handler goes through the base class under the ClientUserRoleChanged
    /// command code rather than being stored in a local field.
    /// </summary>
    public event System.EventHandler<ClientUserRolesChangedEventArgs> ClientUserRoleChanged
    {
        add
        {
            AddEventHandler(ClientAuthorizationCommand.ClientUserRoleChanged, value);
        }
        remove
        {
            RemoveEventHandler(ClientAuthorizationCommand.ClientUserRoleChanged, value);
        }
    }

    #endregion

    /// <summary>
    /// The channel is the service URI created for IClientAuthorization.
    /// </summary>
    protected override System.Uri GetChannelUri()
    {
        return ServiceUri.Create<IClientAuthorization>();
    }
}
