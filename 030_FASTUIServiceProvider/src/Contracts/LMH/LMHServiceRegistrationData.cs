/*
 * Describes one service registered with LMH: its ID and registration data pointer and size, plus
 * fields for availability, service version, registration status and result data.
 */
using FAST.UI.Runtime;
using System;
using System.Runtime.InteropServices;

namespace FAST.UI.Service.Provider.Contracts.LMH
{

    /// <summary>
    /// Explicit offsets fix each field's native position, and the 8-byte steps after both pointers
    /// assume 64-bit pointers; adding or reordering a field means recomputing every later offset.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct LMHServiceRegistrationData
    {

        [FieldOffset(0)]
        public LMHDataHeader DataHeader;

        [FieldOffset(8)]
        public LMH_SERVICE_ID ServiceId;
        [FieldOffset(12)]
        public int SizeOfRegistrationData;
        [FieldOffset(16)]
        public IntPtr RegistrationData;

        [FieldOffset(24)]
        public uint ServiceAvailable;
        [FieldOffset(28)]
        public uint ServiceVersion;
        [FieldOffset(32)]
        public LMH_ERROR_CODES RegistrationStatus;

        [FieldOffset(36)]
        public int SizeOfResultData;
        [FieldOffset(40)]
        public IntPtr ResultData;
    }
}
