/*
 * Tracks the login state of each client and decides which clients may use which channels. Each
 * client id maps to a UserInstance that holds the identity object made by the injected factory,
 * the id its Authenticate call returned, and a role set that is read once and then cached. Log-in,
 * log-out and application-URI registration update concurrent maps and raise the role-changed and
 * user-changed events through one shared helper. Channel owners store per-channel security
 * settings, and CheckClientAccess weighs these against the client's machine, application URI and
 * roles. When no identity factory is supplied, log-in returns true and role queries return None.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using RaldeRen.Communication;
using RaldeRen.Diagnostics;
using RaldeRen.RuntimeManagement;



namespace RaldeRen.Communication.Authorization
{
    internal class UserAuthenticationServer : IUserAuthenticationServer, IUserAuthenticationExecution, IClientAuthorizationExecution
    {
        public event EventHandler<ClientUserRolesChangedEventArgs> ClientUserRoleChanged;

        public event EventHandler<ClientUserChangedEventArgs> ClientUserChangedEvent;

        /// <summary>
        /// A new identity is made for every log-in. A null factory turns authentication off: log-in
        /// stores nothing and returns true.
        /// </summary>
        private readonly Func<IUserIdentity> createNewUserIdentity;
        private readonly ServerManagerSettings serverManagerSettings;

        /// <summary>
        /// Holds at most one user per client id. A new log-in replaces the entry; log-out and
        /// disconnect remove it.
        /// </summary>
        private readonly ConcurrentDictionary<Guid, UserInstance> clientUserIdentities = new ConcurrentDictionary<Guid, UserInstance>();
        /// <summary>
        /// Only the first URI registered for a client is kept, because AddClientApplicationUri uses
        /// TryAdd.
        /// </summary>
        private readonly ConcurrentDictionary<Guid, Uri> clientApplicationUris = new ConcurrentDictionary<Guid, Uri>();
        /// <summary>
        /// Written by SetChannelAuthenticationAsync, removed by OnChannelRemoved and read by
        /// CheckClientAccess.
        /// </summary>
        private readonly ConcurrentDictionary<Uri, ChannelSecuritySettings> channelsSecuritySettings = new ConcurrentDictionary<Uri, ChannelSecuritySettings>();

        public UserAuthenticationServer(Func<IUserIdentity> createNewUserIdentity, ServerManagerSettings serverManagerSettings)
        {
            this.createNewUserIdentity = createNewUserIdentity;
            this.serverManagerSettings = serverManagerSettings;
        }

        public Task<bool> LogInUserAsync(ClientInfo clientInfo, string user, string password, string domain, CancellationToken ct = default)
        {
            using (ServerProjectManager.TraceSource.GetMethodDurationTracker(RuntimeManagementTraceGroups.Authentification))
            {
                if (createNewUserIdentity == null)
                {
                    return Task.FromResult(true);
                }

                // The anonymous case only changes the trace wording. Authenticate is still called
                // with the null credentials.
                bool anonymousUser = user == default && password == default && domain == default;
                try
                {
                    // On a re-login the previous identity is disposed before the new one is made.
                    // A failed re-login therefore also ends the earlier session: the replacing
                    // entry carries an empty id.
                    UserInstance loggedInUser = clientUserIdentities.AddOrUpdate(clientInfo.Id,
                        clientId =>
                        {
                            // Create a new user and log-in
                            IUserIdentity newUserIdentity = createNewUserIdentity();
                            // If the factory returns null or Authenticate returns Guid.Empty, the
                            // entry is still stored, but with an empty id. That entry counts as
                            // not logged in, so role queries return None.
                            return new UserInstance(newUserIdentity?.Authenticate(user, password, domain) ?? Guid.Empty, user, domain, newUserIdentity);
                        },
                        (clientId, ui) =>
                        {
                            // Log-out existing user and log-in new one
                            ui.UserIdentity.TryDispose();

                            IUserIdentity newUserIdentity = createNewUserIdentity();
                            return new UserInstance(newUserIdentity?.Authenticate(user, password, domain) ?? Guid.Empty, user, domain, newUserIdentity);
                        });

                    // Notify interested participants
                    if (loggedInUser.UserId != Guid.Empty)
                    {
                        FireClientUserRoleChangedEvent(clientInfo.Id, loggedInUser, ClientUserChangedCause.Login, true);

                        ServerProjectManager.TraceSource.TraceInformation(RuntimeManagementTraceGroups.Authentification,
                            anonymousUser ? "Anonymous user login succeeded." : "User '" + user + "' login succeeded.");
                        return Task.FromResult(true);
                    }

                    ServerProjectManager.TraceSource.TraceInformation(RuntimeManagementTraceGroups.Authentification,
                        anonymousUser ? "Anonymous user login failed." : "User '" + user + "' login failed.");
                    return Task.FromResult(false);
                }
                catch
                {
                    // Exceptions from the factory, Authenticate or the map update are not
                    // rethrown. They become a false result and an error trace.
                    ServerProjectManager.TraceSource.TraceError(RuntimeManagementTraceGroups.Authentification,
                        anonymousUser ? "Exception anonymous user login." : "Exception user '" + user + "' login.");
                    return Task.FromResult(false);
                }
            }
        }

        /// <summary>
        /// A null URI, or one with an empty original string, is ignored. A newly stored URI raises
        /// only the role-changed event. IsAuthorized there is true whenever the client has a map
        /// entry, even one with an empty id.
        /// </summary>
        public void AddClientApplicationUri(Guid clientId, Uri clientApplicationUri)
        {
            using (ServerProjectManager.TraceSource.GetMethodDurationTracker(RuntimeManagementTraceGroups.Authentification))
            {
                if (clientApplicationUri == null || string.IsNullOrEmpty(clientApplicationUri.OriginalString))
                {
                    return;
                }
                if (clientApplicationUris.TryAdd(clientId, clientApplicationUri))
                {
                    ServerProjectManager.TraceSource.TraceVerbose(RuntimeManagementTraceGroups.Authentification, $"Application uri of client '{clientId}' is set to '{clientApplicationUri}'.");
                    // Notify interested participants
                    bool isCurrentClientRegistered = clientUserIdentities.TryGetValue(clientId, out UserInstance currentUser);
                    // For a client with no entry, currentUser is null, so the event carries None
                    // as its roles.
                    FireClientUserRoleChangedEvent(clientId, currentUser, ClientUserChangedCause.ChannelChanged, isCurrentClientRegistered);
                }
                else
                {
                    ServerProjectManager.TraceSource.TraceVerbose(RuntimeManagementTraceGroups.Authentification, $"Application uri of client '{clientId}' already set. Update to '{clientApplicationUri}' is not allowed.");
                }
            }
        }

        /// <summary>
        /// Returns the roles of the calling client itself.
        /// </summary>
        public Task<AuthorizationRoles> GetUserRolesAsync(ClientInfo clientInfo, CancellationToken ct = default)
        {
            using (ServerProjectManager.TraceSource.GetMethodDurationTracker(RuntimeManagementTraceGroups.Authentification))
            {
                return GetClientUserRolesAsync(clientInfo, clientInfo.Id);
            }
        }

        /// <summary>
        /// The event fires before the entry is removed, with a null user: roles None, no user name,
        /// IsAuthorized false. It fires even when the client was not logged in. In that case the
        /// result is false.
        /// </summary>
        public Task<bool> LogOutUserAsync(ClientInfo clientInfo, CancellationToken ct = default)
        {
            using (ServerProjectManager.TraceSource.GetMethodDurationTracker(RuntimeManagementTraceGroups.Authentification))
            {
                FireClientUserRoleChangedEvent(clientInfo.Id, null, ClientUserChangedCause.Logout, false);
                return Task.FromResult(LogOutUser(clientInfo));
            }
        }

        /// <summary>
        /// Looks up the URI of any client id, not only the caller. Returns null if none is
        /// registered.
        /// </summary>
        public Task<Uri> GetClientUriAsync(ClientInfo clientInfo, Guid clientId)
        {
            using (ServerProjectManager.TraceSource.GetMethodDurationTracker(RuntimeManagementTraceGroups.Authentification))
            {
                return clientApplicationUris.TryGetValue(clientId, out Uri uri) ? Task.FromResult(uri) : Task.FromResult<Uri>(null);
            }
        }

        public Task<AuthorizationRoles> GetClientUserRolesAsync(ClientInfo clientInfo, Guid clientId)
        {
            using (ServerProjectManager.TraceSource.GetMethodDurationTracker(RuntimeManagementTraceGroups.Authentification))
            {
                // Returns None when authentication is off, when the client has no entry, or when
                // its log-in failed (empty id).
                if (createNewUserIdentity == null || !clientUserIdentities.TryGetValue(clientId, out UserInstance user) || user.UserId == Guid.Empty)
                {
                    return Task.FromResult(AuthorizationRoles.None);
                }
                try
                {
                    return Task.FromResult(user.GetRoles());
                }
                catch
                {
                    return Task.FromResult(AuthorizationRoles.None);
                }
            }
        }

        /// <summary>
        /// Raises the role-changed event for every cause, and the user-changed event only for Login
        /// and Logout. Both events sit in one try. An exception from the first event's handlers, or
        /// from GetRoles, is swallowed and also skips the second event.
        /// </summary>
        private void FireClientUserRoleChangedEvent(Guid clientId, UserInstance userInstance, ClientUserChangedCause cause, bool isAuthorized)
        {
            using (ServerProjectManager.TraceSource.GetMethodDurationTracker(RuntimeManagementTraceGroups.Authentification))
            {
                try
                {
                    ClientUserRoleChanged?.Invoke(this, new ClientUserRolesChangedEventArgs
                    {
                        IsAuthorized = isAuthorized,
                        ClientId = clientId,
                        Roles = userInstance?.GetRoles() ?? AuthorizationRoles.None,
                        Uri = clientApplicationUris.TryGetValue(clientId, out Uri uri) ? uri : null
                    });

                    if (cause != ClientUserChangedCause.ChannelChanged)
                    {
                        ClientUserChangedEvent?.Invoke(this, new ClientUserChangedEventArgs
                        {
                            ClientId = clientId,
                            Login = cause == ClientUserChangedCause.Login,
                            UserName = userInstance?.Name,
                            UserDomainName = userInstance?.Domain
                        });
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// The first call stores the calling client as owner. Later calls keep that owner, and keep
        /// the old application list when applications is null. They replace the roles and the
        /// local-access flag.
        /// </summary>
        public Task SetChannelAuthenticationAsync(ClientInfo clientInfo, Uri channelUri, AuthorizationRoles roles, Uri[] applications, bool local)
        {
            using (ServerProjectManager.TraceSource.GetMethodDurationTracker(RuntimeManagementTraceGroups.Authentification))
            {
                channelsSecuritySettings.AddOrUpdate(channelUri,
                    new ChannelSecuritySettings { Applications = applications, ChannelUri = channelUri, OwnerClientInfo = clientInfo, Roles = roles, UnauthorizedLocalAccess = local },
                    (uri, settings) => new ChannelSecuritySettings { Applications = applications ?? settings.Applications, ChannelUri = uri, OwnerClientInfo = settings.OwnerClientInfo, Roles = roles, UnauthorizedLocalAccess = local });

                return Task.CompletedTask;
            }
        }

        /// <summary>
        /// Access rules for one channel, checked in turn by CheckClientAccess.
        /// </summary>
        class ChannelSecuritySettings
        {
            public ClientInfo OwnerClientInfo { get; set; }
            public Uri ChannelUri { get; set; }
            public AuthorizationRoles Roles { get; set; }
            public Uri[] Applications { get; set; }
            public bool UnauthorizedLocalAccess { get; set; }

            /// <summary>
            /// Grants access when the two role sets share at least one bit. Example: channel bits
            /// 2|4 and user bit 2 leave bit 2, which is not None. Channel roles of None never grant
            /// access.
            /// </summary>
            public bool CheckAccess(UserInstance user)
            {
                AuthorizationRoles roles = user.GetRoles();

                return (Roles & roles) != AuthorizationRoles.None;
            }

            /// <summary>
            /// System.Uri overloads ==, so the URIs are compared by value. A null application list
            /// grants nothing.
            /// </summary>
            public bool CheckAccess(Uri clientAppUri)
            {
                return Applications != null && Applications.Any(uri => clientAppUri == uri);
            }
        }


        /// <summary>
        /// Immutable login data for one client, plus a role set that is filled on first use.
        /// </summary>
        class UserInstance
        {
            /// <summary>
            /// Stays null until GetRoles succeeds. After that it is never refreshed; a re-login
            /// creates a new instance, which reads the roles again.
            /// </summary>
            private AuthorizationRoles? roles;

            private readonly object userLock = new object();

            public UserInstance(Guid userId, string name, string domain, IUserIdentity userIdentity)
            {
                // The name "anonymous" is used only when both name and domain are null. A null
                // name with a domain given leaves Name null.
                this.Name = name ?? (domain == default ? "anonymous" : default);
                this.Domain = domain;
                this.UserId = userId;
                this.UserIdentity = userIdentity;
            }

            /// <summary>
            /// Returns None without asking the identity when the id is empty or there is no
            /// identity. Otherwise the first call reads the roles under the lock, so concurrent
            /// first calls query the identity once. A failure returns None and caches nothing, so
            /// the next call tries again.
            /// </summary>
            internal AuthorizationRoles GetRoles()
            {
                AuthorizationRoles roles = AuthorizationRoles.None;

                if (this.UserId == Guid.Empty || this.UserIdentity == null)
                {
                    return roles;
                }

                try
                {
                    Monitor.Enter(userLock);

                    if (!this.roles.HasValue)
                    {
                        roles = this.UserIdentity.GetUserRole(this.UserId);
                        this.roles = roles;
                    }
                    else
                    {
                        roles = this.roles.Value;
                    }
                }
                catch
                {
                    ServerProjectManager.TraceSource.TraceError(RuntimeManagementTraceGroups.Authentification,
                        "Exception get user roles '" + this.Name + "'.");
                    roles = AuthorizationRoles.None;
                }
                finally
                {
                    Monitor.Exit(userLock);
                }

                return roles;
            }

            public Guid UserId { get; }
            public IUserIdentity UserIdentity { get; }
            public string Name { get; }
            public string Domain { get; }
        }

        /// <summary>
        /// Removes the client's entry and disposes its identity. Returns false when the client had
        /// no entry. The client's application URI is left in place.
        /// </summary>
        private bool LogOutUser(ClientInfo clientInfo)
        {
            if (!clientUserIdentities.TryRemove(clientInfo.Id, out UserInstance user))
            {
                return false;
            }

            ServerProjectManager.TraceSource.TraceInformation(RuntimeManagementTraceGroups.Authentification,
                "User " + user?.Name + " logout succeeded.");

            if (user != null)
            {
                user.UserIdentity.TryDispose();
            }

            return true;
        }

        /// <summary>
        /// Logs the client out the same way as LogOutUserAsync but raises no events.
        /// </summary>
        public void OnClientDisconnected(ClientInfo clientInfo)
        {
            using (ServerProjectManager.TraceSource.GetMethodDurationTracker(RuntimeManagementTraceGroups.Authentification))
            {
                LogOutUser(clientInfo);
            }
        }

        /// <summary>
        /// With the settings gone, CheckClientAccess finds no entry for the channel and lets every
        /// client in.
        /// </summary>
        public void OnChannelRemoved(Uri channelUri)
        {
            using (ServerProjectManager.TraceSource.GetMethodDurationTracker(RuntimeManagementTraceGroups.Authentification))
            {
                channelsSecuritySettings.TryRemove(channelUri, out ChannelSecuritySettings _);
            }
        }

        /// <summary>
        /// Checks run in this order: the global UnauthorizedChannelAccessEnabled setting, then
        /// channel settings, owner machine, application URI and roles. The first check that passes
        /// grants access. When that setting is false, or the channel has no settings, every client
        /// passes.
        /// </summary>
        public bool CheckClientAccess(Uri channelUri, ClientInfo clientInfo)
        {
            if (!serverManagerSettings.Communication.UnauthorizedChannelAccessEnabled)
            {
                return true;
            }

            if (!channelsSecuritySettings.TryGetValue(channelUri, out ChannelSecuritySettings settings))
            {
                return true;
            }
            // Local access requires the client's machine name to equal the owner's machine name
            // exactly, using ordinal string comparison.
            if (settings.UnauthorizedLocalAccess && clientInfo.MachineName == settings.OwnerClientInfo.MachineName)
            {
                return true;
            }
            if (clientApplicationUris.TryGetValue(clientInfo.Id, out Uri clientAppUri) && settings.CheckAccess(clientAppUri))
            {
                return true;
            }
            if (clientUserIdentities.TryGetValue(clientInfo.Id, out UserInstance user) && settings.CheckAccess(user))
            {
                return true;
            }

            return false;
        }
    }
}
