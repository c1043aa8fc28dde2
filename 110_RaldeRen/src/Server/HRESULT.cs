using System;
using RaldeRen.RemoteService;

namespace RaldeRen.Server
{
	internal static class HRESULT
	{
		public const Int32 S_OK = 0;
		public const Int32 S_FALSE = 1;
		public const Int32 E_INVALIDARG = unchecked((Int32)0x80070057);
		public const Int32 E_PENDING = unchecked((Int32)0x8000000A);

		// user exists error, mapped to 1316 through PInvoke
		public const Int32 USER_EXISTS = 1316;

		// name collision with group, mapped to 1379 through PInvoke
		public const Int32 ALIAS_EXISTS = 1379;

		// name collision with opc server
		public const Int32 OBJECT_ALREADY_EXISTS = 5010;

		// user is working (file mapping is hold)
		public const Int32 USER_MAPPED_FILE = 1224;

		// password violates the limitiations of the windows security policy
		public const Int32 PASSWORD_RESTRICTION = 1325;

		// windows infice does not allow account names like ALL_USER_ACCOUNTS
		public const Int32 INVALID_PASSWORD = 86;

		public const Int32 NOCHARS = 28672;
		public const Int32 NODIGITS = 28673;
		public const Int32 NOWILDCARDS = 28674;
		public const Int32 FORBIDDEN_PASSWORD = 28688;

		// user-name don't exists mapped to 1317 through PInvoke
		public const Int32 NO_SUCH_USER = 1317;

		// wrong password given, mapped to 1323 through PInvoke
		public const Int32 WRONG_PASSWORD = 1323;

		// password is expierd, mapped to 1330 through PInvoke
		public const Int32 PASSWORD_EXPIRED = 1330;

		// error by geting the user information from domain controler
		public const Int32 CANT_ACCESS_DOMAIN_INFO = 1351;

		// group in account rights dose not exist
		public const Int32 NO_SUCH_GROUP = 1319;

		// Group in ralderen-users must be global
		public const Int32 INVALID_GROUP_ATTRIBUTES = 1345;
		
		// "The referenced account is currently disabled and may not be logged on to."
		public const Int32 ACCOUNT_DISABLED = 1331;

		// "Logon failure: unknown user name or bad password"
		public const Int32 LOGON_FAILURE = 1326;

		// changing a user mentioned in the IADsOpenDSObject->OpenDSObject can only changement with equal logon and password
		public const Int32 CONNECTED_OTHER_PASSWORD = 2108;

		// Right could not be (de)activated
		public const Int32 NO_SUCH_PRIVILEGE = 1313;

		// Renaming an alias to an existing alias is not allowed
		public const Int32 DUP_NAME = 52;

		// ADSI
		public const Int32 E_FAIL = unchecked((Int32)0x80004005);

		public const Int32 S_NO_OVERWRITE = 2;
		public const Int32 DISP_E_BADVARTYPE = unchecked((Int32)0x80020008);
		public const Int32 DISP_E_BADINDEX = unchecked((Int32)0x8002000B);
		public const Int32 DISP_E_OVERFLOW = unchecked((Int32)0x8002000A);
		public const Int32 DISP_E_ARRAYISLOCKED = unchecked((Int32)0x8002000D);
		public const Int32 OPC_E_BADTYPE = unchecked((Int32)0xC0040004);
		public const Int32 OPC_E_BADRIGHTS = unchecked((Int32)0xC0040006);
		public const Int32 CHANNEL_WRITE_FAULT = unchecked((Int32)0xA0000029);
		public const Int32 OPC_E_INVALIDHANDLE = unchecked((Int32)0xC0040001);

		// might occure when calling C-API functions for Editor
		public const Int32 DISP_E_TYPEMISMATCH = unchecked((int)0x80020005);

		// Interface: "...-t" is mapped to /TLB
		public const Int32 TYPE_E_WRONGTYPEKIND = unchecked((Int32)0x8002802A);

		/// <summary>
		/// Maps an HRESULT from a variable access to a value error code. OPC_E_BADRIGHTS is
		/// reported as read-only only for writes, when fromRead is false.
		/// </summary>
		public static RemVariableValueErrorCode ToVariableValueErrorCode(this int hresult, bool fromRead)
		{
			switch (hresult)
			{
				case S_OK:
					return RemVariableValueErrorCode.Succeeded;
				
				// These type and variant errors are all reported to clients as a single type
				// mismatch.
				case DISP_E_TYPEMISMATCH:
				case DISP_E_BADVARTYPE:
				case DISP_E_BADINDEX:				
				case TYPE_E_WRONGTYPEKIND:
				case OPC_E_BADTYPE:
					return RemVariableValueErrorCode.TypeMismatch;
				
				case DISP_E_OVERFLOW:
					return RemVariableValueErrorCode.TypeOverflow;
				
				case CHANNEL_WRITE_FAULT:
					return RemVariableValueErrorCode.ErrorWriteOnLocked;

				case OPC_E_INVALIDHANDLE:
					return RemVariableValueErrorCode.InvalidHandle;
				
				case OPC_E_BADRIGHTS:
					if(!fromRead)
						return RemVariableValueErrorCode.ErrorBadRightReadOnlyVariable;
                    return RemVariableValueErrorCode.NoWriteAccess;

				// These codes, S_FALSE included, have no specific mapping and fall through to
				// ErrorUnknown together with any unlisted code.
				case DISP_E_ARRAYISLOCKED:
				case E_FAIL:
				case S_FALSE:
				default:
					return RemVariableValueErrorCode.Unknown;
			}
		}
	}
}
