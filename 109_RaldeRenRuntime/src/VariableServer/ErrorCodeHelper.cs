/*
 * Translates between the runtime's VariableErrorCode values and OPC-style HRESULT integers in both
 * directions. ToHResult and FromHResult cover the same eleven enum values, so those round-trip;
 * any other enum value becomes E_FAIL one way, and any other integer becomes UnknownError the
 * other way.
 */
namespace RaldeRen.Runtime.VariableServer
{
    internal static class ErrorCodeHelper
    {
        /// <summary>
        /// Values with the top bit set exceed int.MaxValue, so unchecked reinterprets the bits as a
        /// negative int; e.g. 0xc0040001 becomes -1073479679.
        /// </summary>
        public const int OPC_E_INVALIDHANDLE   = unchecked((int)0xc0040001);
        public const int OPC_E_BADTYPE         = unchecked((int)0xc0040004);
        public const int OPC_E_PUBLIC          = unchecked((int)0xc0040005);
        public const int OPC_E_BADRIGHTS       = unchecked((int)0xc0040006);
        public const int OPC_E_UNKNOWNITEMID   = unchecked((int)0xc0040007);
        public const int OPC_E_INVALIDITEMID   = unchecked((int)0xc0040008);
        public const int OPC_E_INVALIDFILTER   = unchecked((int)0xc0040009);
        public const int OPC_E_UNKNOWNPATH     = unchecked((int)0xc004000A);
        public const int OPC_E_RANGE           = unchecked((int)0xc004000B);
        public const int OPC_E_DUPLICATENAME   = unchecked((int)0xc004000C);
        /// <summary>
        /// S_ codes leave the high severity bit clear and stay positive, marking success with a
        /// qualification, unlike the negative E_ codes above.
        /// </summary>
        public const int OPC_S_UNSUPPORTEDRATE = unchecked((int)0x0004000D);
        public const int OPC_S_CLAMP           = unchecked((int)0x0004000E);
        public const int OPC_S_INUSE           = unchecked((int)0x0004000F);
        public const int OPC_E_INVALIDCONFIGFILE = unchecked((int)0xc0040010);
        public const int OPC_E_NOTFOUND        = unchecked((int)0xc0040011);

	    public const int OPC_E_INVALID_PID = unchecked((int) 0xc0040203);
	 
	    /// <summary>
	    /// -1 is the fallback ToHResult returns for enum values it does not list; FromHResult has
	    /// no case for it, so it maps back to UnknownError.
	    /// </summary>
	    public const int E_FAIL = -1;

        public const int S_OK = 0;
        public const int S_FALSE = 1;

        public static int ToHResult(this VariableErrorCode errorCodes)
        {
            switch (errorCodes)
            {
                case VariableErrorCode.Succeeded:
                    return S_OK;
                case VariableErrorCode.SucceededWithError:
                    return S_FALSE;
                case VariableErrorCode.InvalidHandle:
                    return OPC_E_INVALIDHANDLE;
                case VariableErrorCode.BadType:
                    return OPC_E_BADTYPE;
                case VariableErrorCode.BadRights:
                    return OPC_E_BADRIGHTS;
                case VariableErrorCode.UnknownVariableName:
                    return OPC_E_UNKNOWNITEMID;
                case VariableErrorCode.InvalidVariableName:
                    return OPC_E_INVALIDITEMID;
                case VariableErrorCode.UnknownPath:
                    return OPC_E_UNKNOWNPATH;
                case VariableErrorCode.Range:
                    return OPC_E_RANGE;
                case VariableErrorCode.Clamp:
                    return OPC_S_CLAMP;
                case VariableErrorCode.NotFound:
                    return OPC_E_NOTFOUND;
            }
            return E_FAIL;
        }

        /// <summary>
        /// Constants declared above but absent from this switch, such as OPC_E_PUBLIC or
        /// OPC_S_INUSE, fall through to UnknownError just like arbitrary integers.
        /// </summary>
        public static VariableErrorCode FromHResult(int result)
        {
            switch (result)
            {
                case S_OK:
                    return VariableErrorCode.Succeeded;
                case S_FALSE:
                    return VariableErrorCode.SucceededWithError;
                case OPC_E_INVALIDHANDLE:
                    return VariableErrorCode.InvalidHandle;
                case OPC_E_BADTYPE:
                    return VariableErrorCode.BadType;
                case OPC_E_BADRIGHTS:
                    return VariableErrorCode.BadRights;
                case OPC_E_UNKNOWNITEMID:
                    return VariableErrorCode.UnknownVariableName;
                case OPC_E_INVALIDITEMID:
                    return VariableErrorCode.InvalidVariableName;
                case OPC_E_UNKNOWNPATH:
                    return VariableErrorCode.UnknownPath;
                case OPC_E_RANGE:
                    return VariableErrorCode.Range;
                case OPC_S_CLAMP:
                    return VariableErrorCode.Clamp;
                case OPC_E_NOTFOUND:
                    return VariableErrorCode.NotFound;
            }
            return VariableErrorCode.UnknownError;

        }
    }
}
