/*
 * Keeps a read-only, local copy of the server manager's settings taken from a
 * RemServerManagerConfiguration. Code in this assembly refreshes it through Update, and each
 * refresh raises Changed.
 */
using System;
using RaldeRen.RuntimeManagement;

namespace RaldeRen.ServerManager.Controlling
{
    public sealed class ServerManagerConfiguration
    {
        public event EventHandler Changed;

        /// <summary>
        /// The private setters mean that only Update changes these values.
        /// </summary>
        public bool ProjectAutostartEnabled { get; private set; }

        public int ProjectAutostartDelayTime { get; private set; }

        public bool RunInActiveUserSession { get; private set; }

        public bool SystemTrayEnabled { get; private set; }

        public bool IsWebGatewayEnabled { get; private set; }

        public bool IsOpcUaServerEnabled { get; private set; }

        internal ServerManagerConfiguration(RemServerManagerConfiguration remConfig)
        {
            // No handler can be attached before the constructor finishes, so this first Update
            // fills the values without notifying anyone.
            Update(remConfig);
        }

        internal void Update(RemServerManagerConfiguration remConfig)
        {
            ProjectAutostartEnabled = remConfig.ProjectAutostartEnabled;
            ProjectAutostartDelayTime = remConfig.ProjectAutostartDelayTime;
            RunInActiveUserSession = remConfig.RunInActiveUserSession;
            SystemTrayEnabled = remConfig.SystemTrayEnabled;
            IsWebGatewayEnabled = remConfig.IsWebGatewayEnabled;
            IsOpcUaServerEnabled = remConfig.IsOpcUaServerEnabled;
            // All six values are assigned before Changed fires, so handlers see the complete new
            // state. The event fires on every Update, even when no value differs. The null check
            // avoids invoking an event that has no subscribers.
            if (Changed != null)
            {
                Changed(this, EventArgs.Empty);
            }
        }
    }
}
