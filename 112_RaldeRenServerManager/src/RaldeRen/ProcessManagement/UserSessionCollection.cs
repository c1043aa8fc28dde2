/*
 * Tracks Windows terminal-services sessions through wtsapi32 and keeps one UserSessionInfo per
 * session id, reused across refreshes. Update enumerates the native sessions under a lock, adds or
 * refreshes each session that has a user name, and marks tracked sessions that were not refreshed
 * as Down. It then picks the first session whose desktop is running as the current session.
 * Entries are never removed from the dictionary, only moved to Down. CurrentSession triggers an
 * Update lazily when no current session is cached. On cross-platform systems Create hands out a
 * dummy collection instead, so none of the native calls are made there.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using RaldeRen.RuntimeManagement;

namespace RaldeRen.ProcessManagement
{
    public class UserSessionCollection : IUserSessionCollection
    {
        /// <summary>
        /// The OS check must come first, because the native wtsapi32 and kernel32 imports below
        /// exist only on Windows.
        /// </summary>
        public static IUserSessionCollection Create()
        {
            if (Environment.OSVersion.IsCrossPlatform())
            {
                return new DummyUserSessionCollection();
            }
            return new UserSessionCollection();
        }

        #region Native Api

        private static class NativeApi
        {
            /// <summary>
            /// A zero handle selects the local server; GetWTSStringInfoBySessionId passes the same
            /// zero value directly.
            /// </summary>
            internal static readonly IntPtr WTS_CURRENT_SERVER_HANDLE = IntPtr.Zero;

            /// <summary>
            /// The members' implicit values 0, 1, 2 and so on are what the native query receives,
            /// so their order must not change.
            /// </summary>
            internal enum WTS_INFO_CLASS
            {
                WTSInitialProgram,
                WTSApplicationName,
                WTSWorkingDirectory,
                WTSOEMId,
                WTSSessionId,
                WTSUserName,
                WTSWinStationName,
                WTSDomainName,
                WTSConnectState,
                WTSClientBuildNumber,
                WTSClientName,
                WTSClientDirectory,
                WTSClientProductId,
                WTSClientHardwareId,
                WTSClientAddress,
                WTSClientDisplay,
                WTSClientProtocolType,
                WTSIdleTime,
                WTSLogonTime,
                WTSIncomingBytes,
                WTSOutgoingBytes,
                WTSIncomingFrames,
                WTSOutgoingFrames,
                WTSClientInfo,
                WTSSessionInfo
            }

            /// <summary>
            /// The field order mirrors the native record, because GetOrUpdateUserSessionInfos reads
            /// these records one after another from the enumeration buffer. State is later cast to
            /// ConnectState by numeric value, so the two enums must keep the same numbering.
            /// </summary>
            internal struct WTS_SESSION_INFO
            {
                public readonly uint SessionID;

                [MarshalAs(UnmanagedType.LPStr)]
                public readonly String pWinStationName;

                public readonly WTS_CONNECTSTATE_CLASS State;
            }

            /// <summary>
            /// A zero return means failure; callers pass reserved 0 and version 1. The buffer
            /// returned through ptrSessionInfo must be released with WTSFreeMemory.
            /// </summary>
            [DllImport("wtsapi32.dll", SetLastError = true)]
            internal static extern int WTSEnumerateSessions(
                IntPtr serverHandle,
                [MarshalAs(UnmanagedType.U4)] int reserved,
                [MarshalAs(UnmanagedType.U4)] int version,
                ref IntPtr ptrSessionInfo,
                [MarshalAs(UnmanagedType.U4)] ref int count);

            [DllImport("wtsapi32.dll")]
            internal static extern void WTSFreeMemory(IntPtr pMemory);

            [DllImport("kernel32.dll")]
            internal static extern uint WTSGetActiveConsoleSessionId();

            [DllImport("Wtsapi32.dll")]
            public static extern bool WTSQuerySessionInformation(
                IntPtr hServer, uint sessionId, WTS_INFO_CLASS wtsInfoClass, out IntPtr ppBuffer, out uint pBytesReturned);

            /// <summary>
            /// Returns null when the query fails or when at most one byte comes back, which leaves
            /// no room for characters before the terminator. The native buffer is freed on both of
            /// these paths and after the ANSI string has been copied out.
            /// </summary>
            public static string GetWTSStringInfoBySessionId(WTS_INFO_CLASS infoClass, uint sessionId)
            {
                IntPtr buffer;
                uint bytesReturned;
                if (!WTSQuerySessionInformation(IntPtr.Zero, sessionId, infoClass, out buffer, out bytesReturned))
                {
                    return null;
                }
                if (bytesReturned <= 1)
                {
                    WTSFreeMemory(buffer);
                    return null;
                }
                string result = Marshal.PtrToStringAnsi(buffer);
                WTSFreeMemory(buffer);
                return result;
            }

            #region Get more information about SessionId

            [DllImport("Wtsapi32.dll")]
            public static extern bool WTSGetChildSessionId(out uint pSessionId);
#pragma warning disable 169
            public struct LSA_LAST_INTER_LOGON_INFO
            {
                private long LastSuccessfulLogon;
                private long LastFailedLogon;
                private uint FailedAttemptCountSinceLastSuccessfulLogon;
            }

            public struct LSA_UNICODE_STRING
            {
                public ushort Length;
                public ushort MaximumLength;
                public IntPtr buffer;
            }

            public struct LUID
            {
                public UInt32 LowPart;
                public UInt32 HighPart;
            }

            public enum WTS_CONNECTSTATE_CLASS
            {
                WTSActive,
                WTSConnected,
                WTSConnectQuery,
                WTSShadow,
                WTSDisconnected,
                WTSIdle,
                WTSListen,
                WTSReset,
                WTSDown,
                WTSInit
            }

            public struct SECURITY_LOGON_SESSION_DATA
            {
                public uint Size;
                public LUID LoginID;
                public LSA_UNICODE_STRING Username;
                public LSA_UNICODE_STRING LoginDomain;
                public LSA_UNICODE_STRING AuthenticationPackage;
                public uint LogonType;
                public uint Session;
                public IntPtr PSiD;
                public UInt64 LoginTime;
                public LSA_UNICODE_STRING LogonServer;
                public LSA_UNICODE_STRING DnsDomainName;
                public LSA_UNICODE_STRING Upn;
            }

            public struct _SECURITY_LOGON_SESSION_DATA
            {
                public uint Size;
                public LUID LogonId;
                public LSA_UNICODE_STRING Username;
                public LSA_UNICODE_STRING LoginDomain;
                public LSA_UNICODE_STRING AuthenticationPackage;
                public uint LogonType;
                public uint Session;
                public IntPtr PSiD;
                public UInt64 LoginTime;
                public LSA_UNICODE_STRING LogonServer;
                public LSA_UNICODE_STRING DnsDomainName;
                public LSA_UNICODE_STRING Upn;
                public uint UserFlags;
                public LSA_LAST_INTER_LOGON_INFO LastLogonInfo;
                public LSA_UNICODE_STRING LogonScript;
                public LSA_UNICODE_STRING ProfilePath;
                public LSA_UNICODE_STRING HomeDirectory;
                public LSA_UNICODE_STRING HomeDirectoryDrive;
                public Int64 LogoffTime;
                public Int64 KickOffTime;
                public Int64 PasswordLastSet;
                public Int64 PasswordCanChange;
                public Int64 PasswordMustChange;
            }
#pragma warning restore 169
            #endregion
        }

        #endregion

        public const uint InvalidSessionId = 0xffffffff;
        /// <summary>
        /// Serializes Update and every read or write of currentSession. The dictionary itself is a
        /// concurrent collection and is also read without this lock.
        /// </summary>
        private readonly object updateLock = new object();
        /// <summary>
        /// Keyed by native session id. Instances stay in the dictionary once added, so subscribers
        /// to their SessionStateChanged events keep receiving later state changes.
        /// </summary>
        private readonly ConcurrentDictionary<uint, UserSessionInfo> userSessionInfos = new ConcurrentDictionary<uint, UserSessionInfo>();
        private UserSessionInfo currentSession;

        /// <summary>
        /// Refresh and selection happen under one lock, so a reader of CurrentSession never sees a
        /// current session chosen from a half-updated set.
        /// </summary>
        public void Update()
        {
            lock (updateLock)
            {
                GetOrUpdateUserSessionInfos();
                
                currentSession = userSessionInfos.Values.FirstOrDefault(x => x.IsDesktopRunning);
            }
        }

        /// <summary>
        /// Collects the session infos and puts them into a member list
        /// </summary>
        private void GetOrUpdateUserSessionInfos()
        {
            // getting all sessions:
            IntPtr pSessionInfo = IntPtr.Zero;
            int sessionCount = 0;
            // If enumeration fails, nothing is changed, not even the Down marking of previously
            // known sessions.
            if (NativeApi.WTSEnumerateSessions(NativeApi.WTS_CURRENT_SERVER_HANDLE, 0, 1, ref pSessionInfo, ref sessionCount) == 0)
            {
                return;
            }

            // A snapshot of all known sessions. Each session refreshed below is removed from it,
            // and whatever remains afterwards was not seen in this enumeration.
            var prevUsiSessionInfos = new List<UserSessionInfo>(userSessionInfos.Values);
            int sessionInfoSize = Marshal.SizeOf(typeof(NativeApi.WTS_SESSION_INFO));
            // The buffer holds sessionCount records back to back, so the loop steps the address by
            // the marshaled record size. With 3 sessions and size S, records are read at p, p+S
            // and p+2S.
            long currentSessionPtr = (long)pSessionInfo;

            // iterating sessions:
            for (int i = 0; i < sessionCount; i++)
            {
                var si = (NativeApi.WTS_SESSION_INFO)Marshal.PtrToStructure(new IntPtr(currentSessionPtr), typeof(NativeApi.WTS_SESSION_INFO));
                currentSessionPtr += sessionInfoSize;
                string userName = NativeApi.GetWTSStringInfoBySessionId(NativeApi.WTS_INFO_CLASS.WTSUserName, si.SessionID);
                // Session 0 and sessions without a user name are never added. If such a session
                // was tracked before, it stays in the snapshot and is marked Down below.
                if (si.SessionID==0 || String.IsNullOrEmpty(userName))
                {
                    continue;
                }

                // ClientSessions
                userSessionInfos.AddOrUpdate(si.SessionID,
                    // Create:
                    id => new UserSessionInfo
                        {
                            SessionId = si.SessionID,
                            State = (ConnectState)si.State,
                            UserName = userName
                        },

                    // Update:
                    (id, usi) =>
                        {
                            // Update path: the session was seen again, so it leaves the snapshot,
                            // and its state change, if any, raises its event. A newly created
                            // entry starts with the enumerated state and loggedOn true.
                            prevUsiSessionInfos.Remove(usi);
                            usi.UpdateConnectState((ConnectState)si.State);
                            return usi;
                        });
            }

            // Freed only after the loop, since every record is read straight from this buffer.
            NativeApi.WTSFreeMemory(pSessionInfo);

            // Sessions no longer enumerated go to Down. Since Down is not Active, this also clears
            // their loggedOn flag, and a Down session that is already Down raises no second event.
            foreach (UserSessionInfo x in prevUsiSessionInfos)
            {
                x.UpdateConnectState(ConnectState.Down);
            }

        }

        public UserSessionInfo CurrentSession
        {
            get
            {
                UserSessionInfo session;
                // The cached value is read under the lock, and the lock is released before Update
                // so that Update can take it again. A non-null cached session is returned without
                // checking again whether its desktop is still running. The result is still null if
                // no session has a running desktop.
                lock (updateLock)
                {
                    session = currentSession;
                }

                if (session == null)
                {
                    Update();
                }

                lock (updateLock)
                {
                    return currentSession;
                }
            }
        }

        public bool IsDesktopRunning
        {
            // Runs without the lock. Evaluating IsDesktopRunning on an entry can clear that
            // entry's loggedOn flag as a side effect.
            get { return userSessionInfos.Values.Any(si => si.IsDesktopRunning); }
        }

        public IEnumerator<UserSessionInfo> GetEnumerator()
        {
            // Enumerates the dictionary's Values collection taken at the call, including sessions
            // already marked Down.
            return userSessionInfos.Values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
