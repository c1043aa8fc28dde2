using System.Runtime.InteropServices;

namespace Org.Mentalis.Utilities
{
    /// <summary>
    /// Specifies the Shut Down, Log Off and Reboot options for the Shutdown.Shut method.
    /// </summary>
    public enum RestartOptions
    {
        /// <summary>
        /// Log off.
        /// </summary>
        LogOff = 0,
        /// <summary>
        /// Power off.
        /// </summary>
        PowerOff = 8,
        /// <summary>
        /// Reboot.
        /// </summary>
        Reboot = 2,
        /// <summary>
        /// Shut down.
        /// </summary>
        ShutDown = 1,
        /// <summary>
        /// Put Computer on stanby
        /// </summary>
        Suspend = -1,
        /// <summary>
        /// Put Computer on hibernation
        /// </summary>
        Hibernate = -2

    }

    /// <summary>
    /// Pack=1 means the native layout has no padding. The field order must not change.
    /// </summary>
    [StructLayout(LayoutKind.Sequential,Pack=1)]
    internal struct LUID
    {
        public int LowPart;
        public int HighPart;
    }

    [StructLayout(LayoutKind.Sequential,Pack=1)]
    internal struct LUID_AND_ATTRIBUTES
    {
        public LUID pLuid;
        public int Attributes;
    }

    /// <summary>
    /// Only one privilege entry is inline, so PrivilegeCount is expected to be 1.
    /// </summary>
    [StructLayout(LayoutKind.Sequential,Pack=1)]
    internal struct TOKEN_PRIVILEGES
    {
        public int PrivilegeCount;
        public LUID_AND_ATTRIBUTES Privileges;
    }
}
