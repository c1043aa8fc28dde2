/*
 * Server stub for IDebugTrace that handles two commands itself and passes all others to the base
 * class. RegisterTraceGroups is answered as a function call and also sets up later change
 * notifications, while WriteThis is a one-way event that forwards a trace line to the service.
 */
using System;
using RaldeRen.Communication.NetCommand;
using RaldeRen.Communication.NetCommand.Commands;
using RaldeRen.Diagnostics;
using RaldeRen.Diagnostics.Communication;

namespace RaldeRen.Communication
{
    internal class DebugTracerStub : NetCommandServiceServer<DebugTraceNetCommandSerializer, IDebugTrace, DebugTraceCommand>
    {
        protected override bool Trace => false;

        public DebugTracerStub(DebugTraceServer server) : base(server)
        {
        }

        protected override INetCommand OnFunctionReceived(ClientInfo client, NetCommandBase<DebugTraceCommand> receivedCommand)
        {
            if (receivedCommand.Header.Command == DebugTraceCommand.RegisterTraceGroups)
            {
                if (receivedCommand is INetCommandGeneric netCommand)
                {
                    var configuration = netCommand.GetTypedParameter<TraceApplicationConfiguration>(0);
                    var guid = netCommand.GetTypedParameter<Guid>(1);

                    // The callback captures this client and the caller's Guid. Each later change
                    // is posted back as an Event command carrying the Guid and the changes, so the
                    // client can tell which registration it belongs to.
                    ServiceInstance.RegisterTraceGroups(configuration, changes =>
                    {
                        PostNetCommand(client, new NetCommandGeneric<DebugTraceCommand>(DebugTraceCommand.RegisterTraceGroups, CommandDirection.Event, new object[] { guid, changes }, CommandFactory.NetCommandSerializer));
                    });

                    // The void response goes out at once; configuration changes arrive afterwards
                    // as separate events.
                    return netCommand.CreateVoidResponse();
                }
            }

            return base.OnFunctionReceived(client, receivedCommand);
        }

        protected override void OnEventCommandReceived(ClientInfo client, NetCommandBase<DebugTraceCommand> receivedCommand)
        {
            if (receivedCommand.Header.Command == DebugTraceCommand.WriteThis)
            {
                if (receivedCommand is INetCommandGeneric netCommand)
                {
                    // There are six positional parameters: timestamp, two strings, level, string
                    // array and a final string.
                    ServiceInstance.WriteThis(
                        netCommand.GetTypedParameter<DateTime>(0),
                        netCommand.GetTypedParameter<string>(1),
                        netCommand.GetTypedParameter<string>(2),
                        netCommand.GetTypedParameter<DebugTraceLevel>(3),
                        netCommand.GetTypedParameter<string[]>(4),
                        netCommand.GetTypedParameter<string>(5)
                    );
                }
                // Returns even when the command is not generic, so WriteThis never reaches the
                // base handler.
                return;
            }

            base.OnEventCommandReceived(client, receivedCommand); 
        }
    }
}
