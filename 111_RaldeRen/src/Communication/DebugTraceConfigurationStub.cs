/*
 * Server stub that exposes an IDebugTraceConfiguration from a DebugTraceServer over the command
 * channel. Beyond the base behaviour, it registers two event commands: trace configuration changes
 * and application registration changes.
 */
using RaldeRen.Communication.NetCommand;
using RaldeRen.Diagnostics;
using RaldeRen.Diagnostics.Communication;
namespace RaldeRen.Communication
{
    internal class DebugTraceConfigurationStub : NetCommandServiceServer<DebugTraceNetCommandSerializer, IDebugTraceConfiguration, DebugTraceConfigurationCommand>
    {
        #region Protected properties
        /// <summary>
        /// Fixed at false for this stub, whatever the base class default is.
        /// </summary>
        protected override bool Trace
        {
            get { return false; }
        }
        #endregion

        #region Construction - Destruction
        public DebugTraceConfigurationStub(DebugTraceServer server) : base(server)
        {
            RegisterEventHandler<DebugTraceConfigurationChangedEventArgs>(DebugTraceConfigurationCommand.DebugTraceConfigurationChanged);
            RegisterEventHandler<ApplicationRegistrationChangedEventArgs>(DebugTraceConfigurationCommand.ApplicationRegistrationChanged);
        }
        #endregion
    }
}
