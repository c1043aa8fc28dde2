/*
 * Clears the LEM reset request by writing false to its remote variable, marked as an HMI change.
 * The result is true only when the variable server reports success. A missing connection manager
 * or an exception is logged and yields false.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using FAST.UI.Logging.Contracts;

using RaldeRen.RemoteService;
using RaldeRen.Runtime.VariableServer;

#endregion

namespace FAST.UI.LEM
{
	public class LEMServiceRequestReset : ILEMServiceRequestReset
	{
		public const string LEMRequestResetVariableName = "__FAST.LEM.RequestReset";

		private readonly ILogger _logger;
		private readonly IVariableConnectionManager _variableConnectionManager;

		public LEMServiceRequestReset(
			ILogger logger,
			IVariableConnectionManager variableConnectionManager
		)
		{
			_logger = logger;
			_variableConnectionManager = variableConnectionManager;
		}

		public async Task<bool> ResetLEMRequestResetVariableAsync()
		{
			if (_variableConnectionManager == null)
			{
				_logger.Log($@"ResetLEMRequestResetVariableAsync value failed: variableServer : null");

				return false;
			}

			try
			{
				var variableValues =
					new List<RemValueWithFullName>()
					{
						new()
						{
							VariableFullName = LEMRequestResetVariableName,
							ChangeSource = RemChangeSources.HMI,
							Value = false
						}
					};

				// ConfigureAwait(false) lets the logging and return after the await run on a
				// thread-pool thread instead of the caller's context.
				var remWriteVariableValuesResult =
					await _variableConnectionManager.SetVariableValuesAsync(
						variableValues
					).ConfigureAwait(false);

				_logger.Log($@"ResetLEMRequestResetVariableAsync SetVariableValuesAsync Result: {remWriteVariableValuesResult.Succeeded}");

				return remWriteVariableValuesResult.Succeeded;
			}
			catch (Exception e)
			{
				_logger.Log($@"ResetLEMRequestResetVariableAsync Value: WriteAsync failed: {e.Message}", LogType.Error);

				return false;
			}
		}
	}
}
