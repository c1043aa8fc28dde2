/*
 * Client for user login over the IUserAuthentication service. Instances come only from
 * CreateAsync, which first initializes the proxy on the channel client and then sends the client's
 * URI. A successful login keeps the user, the encrypted password and the domain, so
 * HandleReconnectAsync can send the URI again and log in once more after a reconnect. Logout
 * clears these credentials. Once disposed, public calls throw ObjectDisposedException and
 * reconnects do nothing.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using RaldeRen.Communication.NetCommand;
using RaldeRen.Runtime.Security;

namespace RaldeRen.Communication.Authorization;

public class UserAuthenticationClient : IDisposable
{
    private readonly IUserAuthentication userAuthentication;

    private readonly INetCommandServiceClient netCommandClient;

    private volatile bool disposed;

    private readonly ChannelClient channelClient;

    /// <summary>
    /// Last logged in user credentials (username, crypted password and domain) needed for automatic login when connection is reestablished.
    /// </summary>
    private Tuple<string, string, string> credentials;

    /// <summary>
    /// Both properties return new values on every read; FullRoles is View|Config|Execute|Admin,
    /// which is 23.
    /// </summary>
    public static AuthorizationRoles DefaultRoles => AuthorizationRoles.View;

    // all
    public static AuthorizationRoles FullRoles => AuthorizationRoles.View | AuthorizationRoles.Config | AuthorizationRoles.Execute | AuthorizationRoles.Admin;

    /// <summary>
    /// Initializes a new instance of the <see cref="UserAuthenticationClient"/> class.
    /// </summary>
    /// <param name="channelClientUri">The client uri.</param>
    private UserAuthenticationClient(ChannelClient channelClientUri)
    {
        userAuthentication = new UserAuthenticationProxy();
        netCommandClient = (INetCommandServiceClient)userAuthentication;
        channelClient = channelClientUri;
    }

    public static async Task<UserAuthenticationClient> CreateAsync(ChannelClient channelClient, CancellationToken ct = default)
    {
        UserAuthenticationClient instance = new(channelClient);
        // Initialization comes first because IdentifyAsync sends its request through the proxy.
        await instance.netCommandClient.InitializeAsync(channelClient, ct).ConfigureAwait(false);
        await instance.IdentifyAsync(ct).ConfigureAwait(false);

        return instance;
    }

    /// <summary>
    /// The URI is sent again before the login, so the session is identified before the user is
    /// logged in again; the stored password is already encrypted and is sent as it is.
    /// </summary>
    internal async Task HandleReconnectAsync(CancellationToken ct = default)
    {
        // no credentials saved -> do nothing
        if (credentials == null || disposed)
        {
            return;
        }

        // identify uri first
        await IdentifyAsync(ct).ConfigureAwait(false);

        // log in user
        await userAuthentication.LogInUserAsync(credentials.Item1, credentials.Item2, credentials.Item3, ct).ConfigureAwait(false);
    }

    private Task IdentifyAsync(CancellationToken ct = default)
    {
        if (disposed)
        {
            throw new ObjectDisposedException(nameof(IdentifyAsync));
        }

        // With no client URI there is nothing to send, and the method returns a completed task.
        if (channelClient?.ClientInfo?.Uri == null)
        {
            return Task.CompletedTask;
        }

        // invoke the internal-only method to set the client uri
        return (userAuthentication as UserAuthenticationProxy)?.SetClientUriAsync(channelClient.ClientInfo.Uri, ct) ?? Task.CompletedTask;
    }

    public async Task<bool> LogInUserAsync(string user, string password, string domain, CancellationToken ct = default)
    {
        if (disposed)
        {
            throw new ObjectDisposedException(nameof(LogInUserAsync));
        }

        if (userAuthentication == null)
        {
            return false;
        }

        // crypt password
        string encryptedPassword = CryptoHelper.Encrypt(password);

        // The password travels encrypted, and the credentials are stored only when the service
        // reports success, so a failed login keeps the previous credentials.
        bool loggedIn = await userAuthentication.LogInUserAsync(user, encryptedPassword, domain, ct).ConfigureAwait(false);

        // save credentials if logged in
        if (loggedIn)
        {
            credentials = new Tuple<string, string, string>(user, encryptedPassword, domain);
        }

        return loggedIn;
    }

    /// <summary>
    /// The credentials are cleared before the request is sent, so automatic re-login stops even
    /// when the logout call fails.
    /// </summary>
    public Task<bool> LogOutUserAsync(CancellationToken ct = default)
    {
        if (disposed)
        {
            throw new ObjectDisposedException(nameof(LogOutUserAsync));
        }

        if (userAuthentication == null)
        {
            return Task.FromResult(true);
        }

        // remove credentials as logout was performed
        credentials = null;

        return userAuthentication.LogOutUserAsync(ct);
    }

    public Task<AuthorizationRoles> GetUserRolesAsync(CancellationToken ct = default)
    {
        if (disposed)
        {
            throw new ObjectDisposedException(nameof(GetUserRolesAsync));
        }

        if (userAuthentication == null)
        {
            return Task.FromResult(FullRoles);
        }

        return userAuthentication.GetUserRolesAsync(ct);
    }

    /// <summary>
    /// A second call returns at once; the flag is volatile, so a reconnect running on another
    /// thread sees it.
    /// </summary>
    public void Dispose()
    {
        if (disposed)
        {
            return;
        }

        // to suppress restoring the connection
        disposed = true;

        netCommandClient.Exit();
    }
}
