using System;
using System.Collections.Generic;
using System.Linq;
using RaldeRen.Communication;
using RaldeRen.Communication.NetCommand;
using RaldeRen.Communication.NetCommand.Commands;
using RaldeRen.Runtime.Shared;

namespace RaldeRen.Diagnostics.Communication
{
    /// <summary>
    /// Proxy class to configure debug tracing.
    /// </summary>
    public class DebugTraceConfigurationProxy :
        NetCommandServiceClient<DebugTraceNetCommandSerializer, IDebugTraceConfiguration,
                                DebugTraceConfigurationCommand>, IDebugTraceConfiguration
    {
        /// <summary>Trace property of the basis class is overridden.</summary>
        protected override bool Trace { get { return false; } }


        /// <summary>
        /// Retrieves the IDs of all applications, that have registered for remote debugging.  
        /// </summary>
        /// <returns>Array of IDs of all applications, that have registered for remote debugging.</returns>
        public string[] GetTraceApplications()
        {
            // Each call sends a command and waits for the reply before reading the typed return
            // value.
            return SendCommand(DebugTraceConfigurationCommand.GetTraceApplications).GetReturnValue<string[]>();
        }

        /// <summary>
        /// Retrieves the configuration info for the specified application
        /// </summary>
        /// <param name="applicationId">ID of the application to retrieve the configuration for.</param>
        /// <returns>Configuration info for the specified application</returns>
        public TraceApplicationConfiguration GetApplicationConfiguration(String applicationId)
        {
            // The reply is read as a TraceApplicationConfiguration; a mismatch with the remote
            // type fails here.
            return SendCommand(DebugTraceConfigurationCommand
                               .GetApplicationConfiguration, applicationId)
                              .GetReturnValue<TraceApplicationConfiguration>();
        }

        /// <summary>
        /// Gets all information concerning Tracegroups and Traceflags belonging to certain application and module.
        /// </summary>
        /// <param name="applicationId">Id of the desired application</param>
        /// <param name="moduleName">Module name</param>
        /// <returns>List of trace flags</returns>
        public TraceFlag[] GetTraceGroupsConfig(string applicationId, string moduleName)
        {
            return SendCommand(DebugTraceConfigurationCommand.GetTraceGroupsConfig, applicationId, moduleName).GetReturnValue<TraceFlag[]>();
        }

        /// <summary>
        /// Sets a single Traceflag value.
        /// </summary>
        /// <param name="applicationId">Application id of the desired application</param>
        /// <param name="moduleName">Module name</param>
        /// <param name="traceFlag">Trace flag</param>
        public void SetTraceFlag(string applicationId, string moduleName, TraceFlag traceFlag)
        {
            SendCommand(DebugTraceConfigurationCommand.SetTraceFlag, applicationId, moduleName, traceFlag);
        }

        /// <summary>
        /// Sets the state of debug tracing for the specified application.
        /// </summary>
        /// <param name="applicationId">ID of the application the debug state should be set for</param>
        /// <param name="enabled">new debug state (on/off)</param>
        public void EnableTrace(string applicationId, bool enabled)
        {
            SendCommand(DebugTraceConfigurationCommand.EnableTrace, applicationId, enabled);
        }

        /// <summary>
        /// Sets the debug level for all Traceflags of the specified module.
        /// </summary>
        /// <param name="applicationId">ID of the application the debug level should be set for.</param>
        /// <param name="moduleName">name of the module with the Traceflags the debug level should be set for.</param>
        /// <param name="level">new debug trace level.</param>
        public void SetModuleTraceLevel(string applicationId, string moduleName, DebugTraceLevel level)
        {
            SendCommand(DebugTraceConfigurationCommand.SetModuleTraceLevel, applicationId, moduleName, level);
        }

        /// <summary>
        /// Saves the current debug state for all applications to be used at application start. 
        /// </summary>
        public void Save()
        {
            SendCommand(DebugTraceConfigurationCommand.Save);
        }

        /// <summary>
        /// Removes applications, that are not connected anymore and have no saved config data. 
        /// </summary>
        public void RemoveDetached()
        {
            SendCommand(DebugTraceConfigurationCommand.RemoveDetached);
        }

        #region Events

        /// <summary>
        /// Raised when the debug registration of an application has been lost or achieved.
        /// </summary>
        public event EventHandler<ApplicationRegistrationChangedEventArgs> ApplicationRegistrationChanged
        {
            // Event subscription is forwarded to the base client keyed by command, so handlers
            // fire for remote events with that command.
            add { AddEventHandler(DebugTraceConfigurationCommand.ApplicationRegistrationChanged, value); }
            remove { RemoveEventHandler(DebugTraceConfigurationCommand.ApplicationRegistrationChanged, value); }
        }

        /// <summary>
        /// Raised when the configuration of debug tracing has been changed for all or a certain application.
        /// </summary>
        public event EventHandler<DebugTraceConfigurationChangedEventArgs> DebugTraceConfigurationChanged
        {
            add { AddEventHandler(DebugTraceConfigurationCommand.DebugTraceConfigurationChanged, value); }
            remove { RemoveEventHandler(DebugTraceConfigurationCommand.DebugTraceConfigurationChanged, value); }
        }
        #endregion
    }

    /// <summary>
    /// Proxy class to send debug traces.
    /// </summary>
    public class DebugTraceProxy : 
        NetCommandServiceClient<DebugTraceNetCommandSerializer, IDebugTrace, DebugTraceCommand>, IDebugTrace
    {
        /// <summary>Trace property of the basis class is overridden.</summary>
        protected override bool Trace { get { return false; } }


        /// <summary>
        /// Overwrites method of base class.
        /// </summary>
        /// <param name="client">Info about the communication service</param>
        /// <param name="receivedCommand">The received command to propagate to the client</param>
        protected override void OnEventCommandReceived(ClientInfo client, NetCommandBase<DebugTraceCommand> receivedCommand)
        {
            // Only the registration callback is handled here; every other event command goes to
            // the base handling.
            if (receivedCommand.Header.Command == DebugTraceCommand.RegisterTraceGroups)
            {
                // Held so the callback and its id cannot be swapped by a concurrent
                // re-registration while invoking.
                lock (this.callbackLock)
                {
                    var netCommand = receivedCommand as INetCommandGeneric;
                    // Parameter 0 is the id sent at registration; commands carrying an older id
                    // are ignored, so only the latest registration gets callbacks.
                    if (this.registeredTraceGroupsCallbackGuid == netCommand.GetTypedParameter<Guid>(parameterIndex: 0))
                    {
                        // Parameter 1 carries the changes; the callback runs while callbackLock is
                        // held, so it must not re-register on this proxy.
                        this.registeredTraceGroupsCallback.Invoke(netCommand.GetTypedParameter<DebugTraceConfigurationChanges>(parameterIndex: 1));
                    }
                }
            }
            else
            {
                base.OnEventCommandReceived(client, receivedCommand);
            }
        }

        /// <summary>
        /// Outputs the trace text over network; override this function with caution, base function must be called
        /// since it performs proper exception handling
        /// </summary>
        /// <param name="timestamp">Timestamp of the trace text</param>
        /// <param name="applicationId">Creating application</param>
        /// <param name="moduleName">Specifies the module from which the debug info is generated.</param>
        /// <param name="level">Debug level is used to insert/change additional info text.</param>
        /// <param name="groupsInfo">Additional info which describe the groups to which the debug info
        /// belongs</param>
        /// <param name="text">f the function has one parameter you can use this param as format string for the
        /// rest</param>
        public void WriteThis(DateTime timestamp, string applicationId, string moduleName, DebugTraceLevel level, string[] groupsInfo, string text)
        {
            OnWriteThis(timestamp, applicationId, moduleName, level, groupsInfo, text);
        }

        /// <summary>Overriding member function for standard networking operation.</summary>
        protected virtual void OnWriteThis(DateTime timestamp, string applicationId, string moduleName, DebugTraceLevel level, string[] groupsInfo, string text)
        {
            var channel = this.Channel;
            // Traces are dropped without error when there is no channel or channel info.
            if (channel != null && channel.ChannelInfo != null)
            {
                try
                {
                    // Posted one-way as an event and not sent when disconnected; any failure is
                    // swallowed so tracing never throws into the caller.
                    this.PostNetCommand(channel.ChannelInfo.Owner, new NetCommandGeneric<DebugTraceCommand>(DebugTraceCommand.WriteThis, CommandDirection.Event, new object[] { timestamp, applicationId, moduleName, level, groupsInfo, text }, CommandFactory.NetCommandSerializer), whenNotConnected: false);
                }
                catch { }
            }
        }
       
        /// <summary>
        /// Registers the application to the debug viewer with configuration data and delegate callback.
        /// If the remote debug state of the application is activated, the callback delegate is called
        /// with the config changes.
        /// </summary>
        /// <param name="appConfig">Configuration data for the application</param>
        /// <param name="configurationChanged">Delegate, that is registered to be called if a remote config has been done</param>
        public void RegisterTraceGroups(TraceApplicationConfiguration appConfig, Action<DebugTraceConfigurationChanges> configurationChanged)
        {
            OnRegisterTraceGroups(appConfig, configurationChanged);
        }

        /// <summary>Overriding member function for standard networking operation.</summary>
        protected virtual void OnRegisterTraceGroups(TraceApplicationConfiguration appConfig, Action<DebugTraceConfigurationChanges> configurationChanged)
        {
            lock (this.callbackLock)
            {
                // A new id per registration invalidates callbacks meant for an earlier
                // registration.
                this.registeredTraceGroupsCallbackGuid = Guid.NewGuid();
                this.registeredTraceGroupsCallback = configurationChanged;
            }
            // The id is read after releasing the lock, so a concurrent registration could change
            // it before it is sent.
            SendCommand(DebugTraceCommand.RegisterTraceGroups, appConfig, this.registeredTraceGroupsCallbackGuid);
        }

        /// <summary>
        /// Unregisters the application ID, application configuration and delegate.
        /// </summary>
        /// <param name="applicationId">ID of the debug application.</param>
        public void UnregisterTraceGroups(string applicationId)
        {
            OnUnregisterTraceGroups(applicationId);
        }

        /// <summary>Overriding member function for standard networking operation.</summary>
        protected virtual void OnUnregisterTraceGroups(string applicationId)
        {
            SendCommand(DebugTraceCommand.UnregisterTraceGroups, applicationId);
        }

        /// <summary>
        /// Changes the configuration for the application registered with the given application ID.
        /// </summary>
        /// <param name="applicationId">ID of the application.</param>
        /// <param name="group">Configuration changes.</param>
        public void AddTraceGroup(string applicationId, TraceModuleGroup group)
        {
            OnAddTraceGroup(applicationId, group);
        }

        /// <summary>Overriding member function for standard networking operation.</summary>
        protected virtual void OnAddTraceGroup(String applicationId, TraceModuleGroup group)
        {
            SendCommand(DebugTraceCommand.AddTraceGroup, applicationId, group);
        }

        /// <summary>
        /// Empty until the first registration; event commands are only matched against this value.
        /// </summary>
        private Guid registeredTraceGroupsCallbackGuid;
        private Action<DebugTraceConfigurationChanges> registeredTraceGroupsCallback;
        private readonly object callbackLock = new object();
    }
                    

    /// <summary>
    /// Proxy class to retrieve the data of the trace file.
    /// </summary>
    public class DebugTraceViewerProxy : 
        NetCommandServiceClient<DebugTraceNetCommandSerializer, IDebugTraceViewer, DebugTraceViewerCommand>,
        IDebugTraceViewer
    {
        /// <summary>Trace property of the basis class is overridden.</summary>
        protected override bool Trace { get { return false; } }

        /// <summary>
        /// Retrieves the total trace data from the beginning up to now.
        /// </summary>
        /// <returns>  text of the complete trace file</returns>
        public TraceFileData GetTraceData()
        {
            return SendCommand(DebugTraceViewerCommand.GetTraceData).GetReturnValue<TraceFileData>();
        }

        #region Events

        /// <summary>
        /// Raised when changes have been made to trace data file.
        /// </summary>
        public event EventHandler<TraceFileChangedEventArgs> TraceFileChanged
        {
            add { AddEventHandler(DebugTraceViewerCommand.TraceFileChanged, value); }
            remove { RemoveEventHandler(DebugTraceViewerCommand.TraceFileChanged, value); }
        }
       #endregion
    }
}
