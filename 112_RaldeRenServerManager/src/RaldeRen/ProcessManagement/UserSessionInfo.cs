/*
 * Holds the state of one user session: its id, user name, last connect state and a loggedOn flag.
 * Any change to a non-Active state clears the flag, and only a logon or remote-connect reason
 * passed to Update sets it again. State changes raise SessionStateChanged with the old state, the
 * new state and the flag.
 */
using System;
using System.ServiceProcess;

namespace RaldeRen.ProcessManagement
{
    public class UserSessionInfo
    {
        /// <summary>
        /// Starts true, so a freshly created Active session counts as logged on until something
        /// clears it.
        /// </summary>
        private bool loggedOn = true;

        public event EventHandler<SessionStateChangedEventArgs> SessionStateChanged;

        public uint SessionId { get; internal set; }
        public string UserName { get; internal set; }
        public ConnectState State { get; internal set; }

        internal void UpdateConnectState(ConnectState currentState)
        {
            //1) Get Prev-State;
            var prevState = State;

            //2) if Prev-State is same than Current-State than return
            if (prevState == currentState)
                return;

            // Going from Active to Disconnected clears loggedOn, and the event reports LoggedOn
            // false. A later return to Active does not restore the flag by itself.
            if (currentState != ConnectState.Active)
                loggedOn = false;

            //3) save current-state
            State = currentState;

            //4) fire event Session.ConnectedStateChanged;
            if (SessionStateChanged != null)
            {
                var args = new SessionStateChangedEventArgs { NewState = currentState, PreviousState = prevState, LoggedOn = loggedOn };
                SessionStateChanged(this, args);
            }

        }

        public string DebugInfo()
        {
            return "ActiveUserSessionInfo: " + TraceInfo();
        }

        public string TraceInfo()
        {
            string info = nameof(State) + ":" + State + ", " +
                          nameof(UserName) + ":" + UserName + ", " +
                          nameof(loggedOn) + ":" + loggedOn + ".";
            return nameof(SessionId) + ":" + SessionId + ", " + info;
        }

        public bool IsDesktopRunning
        {
            get
            {
                // The process check runs only when loggedOn is set and the state is Active. Any
                // failure clears loggedOn, so the session keeps reporting false until Update sees
                // a logon or connect again.
                if (loggedOn &&
                    State==ConnectState.Active &&
                    ApplicationProcess.CheckIfDesktopIsRunning(SessionId))
                {
                    return true;
                }

                loggedOn = false;
                return false;
            }
        }

        public void Update(SessionChangeReason dataReason)
        {
            // Only the flag changes here; State and the event are left to UpdateConnectState.
            switch (dataReason)
            {
                case SessionChangeReason.RemoteConnect:
                case SessionChangeReason.SessionLogon:
                    loggedOn = true;
                    break;
                case SessionChangeReason.RemoteDisconnect:
                case SessionChangeReason.SessionLogoff:
                    loggedOn = false;
                    break;
                default: //no update neccesary with other reasons
                    break;
            }
        }
    }
}
