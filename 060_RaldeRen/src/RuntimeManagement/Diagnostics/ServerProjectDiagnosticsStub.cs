/*
 * Serves an IServerProjectDiagnostics implementation as a net-command service. The constructor
 * registers two callback commands, which subscribe a client to driver changes under a path, and
 * three event commands for alarm statistics, group info and variable values. The channel it serves
 * on is either unique to the interface or addressed by an optional instance GUID.
 */
using System;
using RaldeRen.Communication;
using RaldeRen.Communication.NetCommand;

namespace RaldeRen.RuntimeManagement.Diagnostics
{
    public class ServerProjectDiagnosticsStub
        : AsyncNetCommandServiceServer<ServerProjectDiagnosticsNetCommandSerializer, IServerProjectDiagnostics, ServerProjectDiagnosticsCommand>
    {
        private readonly Guid? instanceGuid;

        /// <summary>
        /// Chains to the other constructor first, so all registrations happen before instanceGuid
        /// is stored.
        /// </summary>
        public ServerProjectDiagnosticsStub(IServerProjectDiagnostics server, Guid? instanceGuid): this(server)
        {
            this.instanceGuid = instanceGuid;
        }

        public ServerProjectDiagnosticsStub(IServerProjectDiagnostics server)
            : base(server)
        {
            this.RegisterCallbackAction(ServerProjectDiagnosticsCommand.AddDriverItemStateChangedCallback,
                                        this.InvokeAddDriverItemStateChangedCallback);
            this.RegisterCallbackAction(ServerProjectDiagnosticsCommand.AddDriverResultsInfoChangedCallback,
                                        this.InvokeAddDriverResultsInfoChangedCallback);
            this.RegisterEventHandler<DiagnosticAlarmStatisticsChangedEventArgs>(ServerProjectDiagnosticsCommand.AlarmStatisticsChanged);
            this.RegisterEventHandler<DiagnosticGroupInfoChangedEventArgs>(ServerProjectDiagnosticsCommand.GroupInfoChanged);
            this.RegisterEventHandler<DiagnosticValueChangedEventArgs>(ServerProjectDiagnosticsCommand.VariableValueChanged);
        }

        protected override ChannelConnection GetChannel(ChannelClient client)
        {
            // Without a GUID, a unique channel for the interface is made. With one, the service
            // URI is built from the interface type and the GUID, so several instances can be
            // reached separately.
            return this.instanceGuid == null
                ? client.CreateUniqueChannel<IServerProjectDiagnostics>()
                : client.CreateChannel(ClientExtensions.CreateServiceUri(typeof(IServerProjectDiagnostics), this.instanceGuid.Value));
        }


        private void InvokeAddDriverItemStateChangedCallback(IServerProjectDiagnostics serverProjectDiagnostics, RegisteredCallbackHandler handler, object[] parameters)
        {
            // The first request parameter is the path to watch, and each change the server reports
            // is posted back through the client's callback handler.
            var path = parameters.GetTypedValue<string>(0);
            serverProjectDiagnostics.AddDriverItemStateChangedCallback(path,
                                                                       change => handler.PostCallback(change));
        }

        private void InvokeAddDriverResultsInfoChangedCallback(IServerProjectDiagnostics serverProjectDiagnostics, RegisteredCallbackHandler handler, object[] parameters)
        {
            // Same pattern as the item-state callback, with PostCallback passed directly as the
            // change callback.
            var path = parameters.GetTypedValue<string>(0);
            serverProjectDiagnostics.AddDriverResultsInfoChangedCallback(path, handler.PostCallback);
        }

        protected override void OnClientDisconnected(ClientInfo clientInfo)
        {
            base.OnClientDisconnected(clientInfo);
        }
    }
}
