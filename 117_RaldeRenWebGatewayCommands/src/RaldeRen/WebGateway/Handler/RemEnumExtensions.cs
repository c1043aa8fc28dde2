/*
 * Maps a remote variable write error code to a runtime Quality so the outcome of a write can be
 * reported as a quality value. Only Succeeded maps to Good. NoWriteAccess and QualityError map to
 * OutOfService, and TypeOverflow and TypeMismatch map to ConfigError. NotInitialized, CommFailure
 * and NotSynchronized map to CommFailure, and the remaining listed codes map to Bad.
 */
using System;
using RaldeRen.RemoteService;
using RaldeRen.Runtime;

namespace RaldeRen.WebGateway.Handler
{
	public static class RemEnumExtensions
	{
		public static Quality ToWriteQuality(this RemVariableValueErrorCode code)
		{
			switch (code)
			{
				case RemVariableValueErrorCode.Error:
					return Quality.Bad;
				case RemVariableValueErrorCode.NotInitialized:
					return Quality.CommFailure;
				case RemVariableValueErrorCode.Unknown:
				case RemVariableValueErrorCode.RequestError:
				case RemVariableValueErrorCode.InvalidHandle:
					return Quality.Bad;
				case RemVariableValueErrorCode.NoWriteAccess:
					return Quality.OutOfService;
				case RemVariableValueErrorCode.CommFailure:
					return Quality.CommFailure;
				case RemVariableValueErrorCode.Succeeded:
					return Quality.Good;
				case RemVariableValueErrorCode.QualityError:
					return Quality.OutOfService;
				case RemVariableValueErrorCode.TypeOverflow:
					return Quality.ConfigError;
				case RemVariableValueErrorCode.TypeMismatch:
					return Quality.ConfigError;
				case RemVariableValueErrorCode.NotSynchronized:
					return Quality.CommFailure;
				// An enum value with no case above throws ArgumentOutOfRangeException carrying the
				// code, instead of falling back to a quality.
				default:
					throw new ArgumentOutOfRangeException("code", code, null);
			}
		}

	}
}
