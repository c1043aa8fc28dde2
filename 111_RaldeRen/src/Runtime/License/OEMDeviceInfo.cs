/*
 * Wraps the native LibDeviceInfo library, which reports facts about an OEM device by numeric key.
 * Creating an instance opens a library session and disposing it closes that session, so every read
 * must happen between the two. Each public getter names one key and calls one of two private
 * readers. The Get form throws LibDeviceInfoException on any non-success code. The TryGet form
 * returns false for an unknown key and throws on every other failure.
 */
#nullable disable

using System.Runtime.InteropServices;

namespace RaldeRen.Runtime.License
{
    /// <summary>
    /// adapter class for LibDeviceInfo library
    /// allows to obtain information about an OEM-device (according to: "LibDeviceInfo-Manual.pdf")
    /// </summary>
    internal class OEMDeviceInfo : DisposableBase
    {
        /// <summary>
        /// The session is opened without an auth token or fingerprint. It stays open until
        /// OnDisposeUnmanaged calls Uninitialize.
        /// </summary>
        public OEMDeviceInfo()
        {
            LibDeviceInfo.Initialize(null, null);
        }
        public class LibDeviceInfoException : Exception
        {
            /// <summary>
            /// The message comes from GetErrorText, and the raw library code stays available in
            /// ErrorCode.
            /// </summary>
            public LibDeviceInfoException(int errorCode) : base(LibDeviceInfo.GetErrorText(errorCode))
            {
                this.ErrorCode = errorCode;
            }

            public int ErrorCode { get; }
        }

        // LibDeviceInfo provides 4 values:
        // (all values are NON-denormalized on license devices, introduced for security measurements)
        // Key 1: device type (e.g.: CG7-OEM-BTY-2096-0136, LIC33X) 
        // Key 2: target license device id (e.g.: this device has to generate license files for: CG7-OEM-BTY-2096-0136) 
        // Key 3: license file name [with extension .lic], IF PASSED EMPTY, NO LICENSE HAS BEEN INSTALLED YET!
        // Key 4: serial number (if a licensing device has exactly one serial number) 
        //                      (-> used for generating licenseIds for an OEM device, where exactly one serial number has to be there )
        #region getValueMethods:general
        public string GetDeviceType()
        {
            return this.GetValueFromLibDeviceInfo(LibDeviceInfo.DI_KEY_DEVICETYPE);
        }

        public string GetLicFileName()
        {
            return this.GetValueFromLibDeviceInfo(LibDeviceInfo.DI_KEY_LIC_FILENAME);
        }

        public string GetLicFileDirectory()
        {
            return this.GetValueFromLibDeviceInfo(LibDeviceInfo.DI_KEY_LIC_FILENAME);
        }

        public string GetSerialNumber()
        {
            return this.GetValueFromLibDeviceInfo(LibDeviceInfo.DI_KEY_SERIAL_NUMBER);
        }

        public string GetTargetDeviceId()
        {
            return this.GetValueFromLibDeviceInfo(LibDeviceInfo.DI_KEY_TARGET_DEVICE_ID);
        }

        public bool TryGetDeviceType(out string value)
        {
            return this.TryGetValueFromLibDeviceInfo(LibDeviceInfo.DI_KEY_DEVICETYPE, out value);
        }

        public bool TryGetLicFileName(out string value)
        {
            return this.TryGetValueFromLibDeviceInfo(LibDeviceInfo.DI_KEY_LIC_FILENAME, out value);
        }

        public bool TryGetLicFileDirectory(out string value)
        {
            return this.TryGetValueFromLibDeviceInfo(LibDeviceInfo.DI_KEY_LIC_FILENAME, out value);
        }

        public bool TryGetSerialNumber(out string value)
        {
            return this.TryGetValueFromLibDeviceInfo(LibDeviceInfo.DI_KEY_SERIAL_NUMBER, out value);
        }

        public bool TryGetTargetDeviceId(out string value)
        {
            return this.TryGetValueFromLibDeviceInfo(LibDeviceInfo.DI_KEY_TARGET_DEVICE_ID, out value);
        }

        public bool TryGetCanOverwriteOEMLicense(out bool value)
        {
            value = false;
            return this.TryGetValueFromLibDeviceInfo(LibDeviceInfo.DI_KEY_TARGET_DEVICE_ID, out _);
        }
        #endregion

        /// <summary>
        /// The native session is closed before base disposal runs.
        /// </summary>
        protected override void OnDisposeUnmanaged()
        {
            LibDeviceInfo.Uninitialize();
            base.OnDisposeUnmanaged();
        }

        #region private methods

        /// <summary>
        /// Any code other than DI_RES_SUCCESS throws, including DI_RES_UNKOWN_KEY. Callers that
        /// must tolerate an absent value use the TryGet form.
        /// </summary>
        private string GetValueFromLibDeviceInfo(uint key)
        {
            var result = LibDeviceInfo.GetValue(key, out var valueString, out var valueSize);
            if (result != LibDeviceInfo.DI_RES_SUCCESS)
            {
                throw new LibDeviceInfoException(result);
            }

            return valueString;
        }

        /// <summary>
        /// Only two results do not throw: success returns true with the value, and an unknown key
        /// returns false.
        /// </summary>
        private bool TryGetValueFromLibDeviceInfo(uint key, out string value)
        {
            value = null;

            var result = LibDeviceInfo.GetValue(key, out value, out var valueSize);
            switch (result)
            {
                case LibDeviceInfo.DI_RES_SUCCESS:
                    return true; // value found return value

                case LibDeviceInfo.DI_RES_UNKOWN_KEY:
                    return false; // value was not found => return null

                default:
                    throw new LibDeviceInfoException(result);
            }
        }
        #endregion

        #region manual interop class  since the library requires unicode no charset conversion is possible
        private class LibDeviceInfo
        {
            /// <summary>
            /// The entries are indexed by the negated result code, so the order must follow the
            /// DI_RES constants from 0 down to -7.
            /// </summary>
            private static readonly string[] Errors =
            {
                "Unknown error happened",
                "Read value access error (value not readable)",
                "Write value access error (value not writable)",
                "Passed key is unknown or not supported",
                "Passed value is invalid",
                "Passed index is invalid",
                "Passed auth-token is invalid",
                "Passed fingerprint is invalid"
            };

            public const int DI_FINGERPRINT_SIZE = 256;
            /// <summary>
            /// Success is the only positive result code. Every failure is 0 or negative, which is
            /// the sign GetErrorText relies on.
            /// </summary>
            public const int DI_KEY_DEVICETYPE = 1;
            public const int DI_KEY_LIB_VERSION = 5;
            public const int DI_KEY_LIC_FILENAME = 3;
            public const int DI_KEY_NONE = 0;
            public const int DI_KEY_SERIAL_NUMBER = 4;
            public const int DI_KEY_TARGET_DEVICE_ID = 2;
            public const int DI_MAX_VALUE_SIZE = 1024;
            public const int DI_RES_INVALID_AUTHTOKEN = -6;
            public const int DI_RES_INVALID_FINGERPRINT = -7;
            public const int DI_RES_INVALID_INDEX = -5;
            public const int DI_RES_INVALID_VALUE = -4;
            public const int DI_RES_READ_ACCESS_ERROR = -1;
            public const int DI_RES_SUCCESS = 1;
            public const int DI_RES_UNKNOWN_ERROR = 0;
            public const int DI_RES_UNKOWN_KEY = -3;
            public const int DI_RES_WRITE_ACCESS_ERROR = -2;
            public const int DI_TOKEN_SIZE = 1024;

            private const string moduleName = "LibDeviceInfo.dll";

            /// <summary>
            /// Every import targets LibDeviceInfo.dll with Unicode marshalling, so strings cross as
            /// UTF-16 without conversion.
            /// </summary>
            [DllImport(moduleName, CharSet = CharSet.Unicode)]
            public static extern int GetKey(uint index, uint key);

            [DllImport(moduleName, CharSet = CharSet.Unicode)]
            public static extern int GetKeyCount(out uint count);

            [DllImport(moduleName, CharSet = CharSet.Unicode)]
            public static extern int GetKeys(out uint keys, out uint count);

            /// <summary>
            /// The value comes back as a native wide-string pointer that the marshaller turns into
            /// a managed string.
            /// </summary>
            [DllImport(moduleName, CharSet = CharSet.Unicode)]
            public static extern int GetValue(uint key, [MarshalAs(UnmanagedType.LPWStr)] out string value, out uint value_size);

            [DllImport(moduleName, CharSet = CharSet.Unicode)]
            public static extern int HasKey(uint key);

            [DllImport(moduleName, CharSet = CharSet.Unicode)]
            public static extern int Initialize(byte[] auth_token, byte[] fingerprint);

            [DllImport(moduleName, CharSet = CharSet.Unicode)]
            public static extern int SetValue(uint key, [MarshalAs(UnmanagedType.LPWStr)] string value, out uint value_size);

            [DllImport(moduleName, CharSet = CharSet.Unicode)]
            public static extern int Uninitialize();

            internal static string GetErrorText(int errorCode)
            {
                // The index is the code negated: -3 gives 3, which is "Passed key is unknown or
                // not supported", and 0 gives the first entry. Success (1) gives -1, and any code
                // below -7 gives an index of 8 or more, so both fall to "Unknown Error Code".
                var errorIndex = errorCode * -1;
                return errorIndex < 0 || errorIndex >= Errors.Length ? "Unknown Error Code" : Errors[errorIndex];
            }
        }
        #endregion // manual interop class

    }
}
