/*
 * Two ways of answering the same authorization queries: LocalAuthorizationInfoClient calls an
 * in-process execution object directly, and RemoteAuthorizationInfoClient sends the calls through
 * a ClientAuthorizationProxy over the channel. Both subscribe to role-change notifications when
 * they are created and unsubscribe in Dispose. The remote variant also loads roles and URIs for
 * the clients connected at creation and writes them into the channel client's client infos before
 * it answers any call.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using RaldeRen.Communication.NetCommand;
using RaldeRen.Communication.NetCommand.Commands;

namespace RaldeRen.Communication.Authorization;

/// <summary>
/// Each call passes this client's ClientInfo to the execution object as the identity of the caller.
/// </summary>
public class LocalAuthorizationInfoClient : AuthorizationInfoClient
{
    private readonly IClientAuthorizationExecution clientAuthorization;

    internal LocalAuthorizationInfoClient(ChannelClient client, IClientAuthorizationExecution clientAuthorizationExecution)
        : base(client)
    {
        clientAuthorization = clientAuthorizationExecution;

        clientAuthorization.ClientUserRoleChanged += OnClientUserRoleChanged;
    }

    public override Task<Uri> GetClientUriAsync(Guid clientId)
    {
        return clientAuthorization.GetClientUriAsync(Client.ClientInfo, clientId);
    }

    public override Task<AuthorizationRoles> GetClientUserRolesAsync(Guid clientId)
    {
        return clientAuthorization.GetClientUserRolesAsync(Client.ClientInfo, clientId);
    }

    public override Task SetChannelAuthenticationAsync(Uri channelUri, AuthorizationRoles roles, Uri[] applications, bool local)
    {
        return clientAuthorization.SetChannelAuthenticationAsync(Client.ClientInfo, channelUri, roles, applications, local);
    }

    protected override void Dispose(bool disposing)
    {
        clientAuthorization.ClientUserRoleChanged -= OnClientUserRoleChanged;
    }
}

public class RemoteAuthorizationInfoClient : AuthorizationInfoClient
{
    private readonly IClientAuthorization clientAuthorization;

    private readonly INetCommandClient netCommandClient;

    /// <summary>
    /// Every public method awaits this task first, so a call waits until the initial load has
    /// finished and rethrows any failure from it.
    /// </summary>
    private readonly Task initialized;

    internal RemoteAuthorizationInfoClient(ChannelClient client)
        : base(client)
    {
        clientAuthorization = new ClientAuthorizationProxy();

        netCommandClient = (clientAuthorization as INetCommandClient);

        // Initialize runs synchronously up to its first await, so proxy setup and the event
        // subscription happen inside the constructor, and any exception they throw ends up in the
        // task rather than escaping the constructor.
        initialized = Initialize();
    }

    private async Task Initialize()
    {
        netCommandClient?.Initialize(Client);;

        // The client ids are read once, so clients that connect later are not part of this load.
        Guid[] clients = Client.ConnectedClients.Select(c => c.Id).ToArray();

        // subscribe to authentication changes
        clientAuthorization.ClientUserRoleChanged += OnClientUserRoleChanged;

        // loop through all clients
        var roles = Task.WhenAll(clients.Select(async clientId => {
            // Roles and URI are fetched one after the other for each client, while clients are
            // handled concurrently through WhenAll; a single failed query faults the whole load.
            AuthorizationRoles roles = await clientAuthorization.GetClientUserRolesAsync(clientId);
            Uri uri = await clientAuthorization.GetClientUriAsync(clientId);

            return Tuple.Create(clientId, roles, uri);
        })).ConfigureAwait(false);

        // set client info data from loaded user authentication values
        foreach (Tuple<Guid, AuthorizationRoles, Uri> auth in await roles)
        {
            // The authorized flag passed on is roles != None: View gives true, None gives false.
            AuthorizationRoles localAuthorizationRoles = auth.Item2;

            Client.GetClientInfo(auth.Item1).UpdateAuthorization(auth.Item2, auth.Item3, localAuthorizationRoles != AuthorizationRoles.None);
        }
    }

    public override async Task<Uri> GetClientUriAsync(Guid clientId)
    {
        await initialized.ConfigureAwait(false);

        return await clientAuthorization.GetClientUriAsync(clientId).ConfigureAwait(false);
    }

    public override async Task<AuthorizationRoles> GetClientUserRolesAsync(Guid clientId)
    {
        await initialized.ConfigureAwait(false);

        return await clientAuthorization.GetClientUserRolesAsync(clientId).ConfigureAwait(false);
    }

    public override async Task SetChannelAuthenticationAsync(Uri channelUri, AuthorizationRoles roles, Uri[] applications, bool local)
    {
        await initialized.ConfigureAwait(false);

        await clientAuthorization.SetChannelAuthenticationAsync(channelUri, roles, applications, local).ConfigureAwait(false);
    }

    protected override void Dispose(bool disposing)
    {
        clientAuthorization.ClientUserRoleChanged -= OnClientUserRoleChanged;
    }
}
