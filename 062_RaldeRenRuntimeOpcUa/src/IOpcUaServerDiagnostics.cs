/*
 * Declares asynchronous queries for session and subscription diagnostics, a shutdown request,
 * change events, and the enums those members use. Subscription diagnostics are looked up by a
 * session id together with a numeric subscription id. ShutdownAsync takes a force flag and reports
 * success or still-running sessions.
 */
using System;
using System.Threading.Tasks;

namespace RaldeRen.Runtime.OpcUa
{
    public interface IOpcUaServerDiagnostics
    {
        Task<RemSessionInfo[]> GetSessionInfosAsync();

        Task<RemSessionDiagnostic> GetSessionDiagnosticAsync(RemNodeId sesssionId);

        Task<RemSubscriptionInfo[]> GetSubscriptionInfosAsync();

        Task<RemSubscriptionDiagnostics> GetSubscriptionDiagnosticsAsync(RemNodeId sessionId, uint subscriptionId);

        Task<RemShutdownResult> ShutdownAsync(bool force);

        event EventHandler<RemSessionInfoChangedEventArgs> SessionInfoChanged;

        event EventHandler<RemSubscriptionInfoChangedEventArgs> SubscriptionsChanged;
    }

    /// <summary>
    /// Succeeded is zero and therefore the default result.
    /// </summary>
    public enum RemShutdownResult
    {
        Succeeded,
        SessionsRunning,
        ErrorSessionsRunning
    }

    public enum RemInfoChangeCause
    {
        Add,
        Remove,
        Change
    }
}
