using System.Collections;
using System.Diagnostics;
using RaldeRen.Runtime;

namespace RaldeRen.ProcessManagement
{
    /// <summary>
    /// The Server Manager's view of the running applications and user sessions, used to adopt a
    /// process that already runs instead of starting a second one.
    /// </summary>
    public class ApplicationProcessSnapshot
    {
        private readonly IUserSessionCollection userSessions = UserSessionCollection.Create();

        public IEnumerable<UserSessionInfo> UserSessionInfos => userSessions;

        public bool IsDesktopRunning => userSessions.IsDesktopRunning;

        public void UpdateSessionInfos() => userSessions.Update();

        /// <summary>
        /// A running process of the manager's program (its name) started from the manager's
        /// assembly directory, or null.
        /// </summary>
        public Process GetRunningProcess<T>(T processManager) where T : IProcessManager
        {
            string assemblyPath = Path.Combine(processManager.AssemblyDirectory ?? string.Empty, processManager.Name);
            foreach (var process in Process.GetProcessesByName(processManager.Name))
            {
                try
                {
                    string fileName = process.MainModule?.FileName;
                    if (fileName != null && Path.ChangeExtension(fileName, null) == Path.ChangeExtension(assemblyPath, null))
                    {
                        return process;
                    }
                }
                catch (Exception)
                {
                    // A process of another user or one that just ended is not ours to adopt.
                }

                process.Dispose();
            }

            return null;
        }
    }

    /// <summary> Process manager of an application that runs in a user session (the tray UI). </summary>
    public class ApplicationProcessManager : ProcessManager<EmptyProcessParameters>
    {
        public ApplicationProcessManager()
        {
        }

        public ApplicationProcessManager(string name, ApplicationProcessSnapshot processesSnapshot, UserSessionInfo userSessionInfo)
        {
            Name = name;
            ProcessesSnapshot = processesSnapshot;
            UserSessionInfo = userSessionInfo;
        }

        public ApplicationProcessSnapshot ProcessesSnapshot { get; }

        public UserSessionInfo UserSessionInfo { get; }
    }

    /// <summary> Parameters of a process started without arguments. </summary>
    public class EmptyProcessParameters : ProcessParameters
    {
        protected override bool OnSetPropertyFromArgument(string argument, string value) => false;
    }

    internal static class ApplicationProcess
    {
        /// <summary> A desktop runs in the session when its shell (explorer) runs there. </summary>
        internal static bool CheckIfDesktopIsRunning(uint sessionId)
        {
            return Process.GetProcessesByName("explorer").Any(p => p.SessionId == sessionId);
        }
    }

    public interface IUserSessionCollection : IEnumerable<UserSessionInfo>
    {
        void Update();

        UserSessionInfo CurrentSession { get; }

        bool IsDesktopRunning { get; }
    }

    /// <summary> Session list where no Terminal Services API exists: no user sessions. </summary>
    internal class DummyUserSessionCollection : IUserSessionCollection
    {
        public void Update()
        {
        }

        public UserSessionInfo CurrentSession => null;

        public bool IsDesktopRunning => false;

        public IEnumerator<UserSessionInfo> GetEnumerator() => Enumerable.Empty<UserSessionInfo>().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary> Connect state of a session (values of WTS_CONNECTSTATE_CLASS). </summary>
    public enum ConnectState
    {
        Active,
        Connected,
        ConnectQuery,
        Shadow,
        Disconnected,
        Idle,
        Listen,
        Reset,
        Down,
        Init,
    }

    public class SessionStateChangedEventArgs : EventArgs
    {
        public ConnectState NewState { get; set; }

        public ConnectState PreviousState { get; set; }

        public bool LoggedOn { get; set; }
    }
}
