using System;
using RaldeRen.RemoteService;
using RaldeRen.Runtime;

namespace RaldeRen.WebGateway.Handler
{
	/// <summary>
	/// Maps remote variable error codes to data quality codes for write results.
	/// </summary>
	public static class RemEnumExtensions
	{
		public static Quality ToWriteQuality(this RemVariableValueErrorCode code)
		{
			switch (code)
			{
				// Several codes share a quality; any code not listed throws rather than falling
				// back to a default.
				case RemVariableValueErrorCode.GenericError:
					return Quality.Bad;
				case RemVariableValueErrorCode.NotInitialized:
					return Quality.CommunicationFailure;
				case RemVariableValueErrorCode.Unknown:
				case RemVariableValueErrorCode.GenericRaldeRenError:
					return Quality.Bad;
				case RemVariableValueErrorCode.NoWriteAccess:
					return Quality.OutOfService;
				case RemVariableValueErrorCode.NotConnected:
					return Quality.CommunicationFailure;
				case RemVariableValueErrorCode.None:
					return Quality.Good;
				case RemVariableValueErrorCode.QualityError:
					return Quality.OutOfService;
				case RemVariableValueErrorCode.SizeError:
					return Quality.ConfigurationError;
				case RemVariableValueErrorCode.TypeError:
					return Quality.ConfigurationError;
				case RemVariableValueErrorCode.NotSynchronized:
					return Quality.CommunicationFailure;
				// A code added to the remote enum later lands here and throws
				// ArgumentOutOfRangeException.
				default:
					throw new ArgumentOutOfRangeException("code", code, null);
			}
		}

	}
}
