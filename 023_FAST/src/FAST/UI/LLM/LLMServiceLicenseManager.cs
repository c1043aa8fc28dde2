/*
 * Writes, reads and checks one runtime variable whose name is fixed by a public constant and which
 * holds an LLM license view string. Reads and writes go through the injected connection manager.
 * The check first asks the variable server whether the variable exists. Each method logs what it
 * does and, instead of rethrowing, turns a missing connection manager or an exception in its try
 * block into a false, empty or fixed string result.
 */
using FAST.UI.LLM.Contracts;
using FAST.UI.Logging.Contracts;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.VariableServer;

namespace FAST.UI.LLM
{
	public class LLMServiceLicenseManager : ILLMServiceLicenseManager
	{
		private readonly ILogger _logger;
		private readonly IVariableConnectionManager _variableConnectionManager;
		private readonly IVariableServer _variableServer;

		public const string LLMLicenseManagerVariableName = "__FAST.LLM.LicenseManager";

		public LLMServiceLicenseManager(ILogger logger, IVariableConnectionManager variableConnectionManager, 
			IVariableServer variableServer)
		{
			_logger = logger;
			_variableConnectionManager = variableConnectionManager;
			_variableServer = variableServer;
		}
		public async Task<bool> WriteLLMLicenseManagerVariablesAsync(string llmLicenseView)
		{
			// With no connection manager there is nothing to write to, so the method reports
			// failure without logging or writing.
			if (_variableConnectionManager == null)
                return false;
            _logger.Log("WriteLLMLicenseManagerVariablesAsync Value: LLMLicenseViewVariableName: " +
                    $"{LLMLicenseManagerVariableName}", LogType.Info);
            try
			{
				// A one-entry batch marked RuntimeInternal as its change source, carrying the
				// caller's string unchanged as the value.
				var variableValues = new List<RemValueWithFullName>
				{
					new RemValueWithFullName
					{
						VariableFullName = LLMLicenseManagerVariableName,
						ChangeSource = RemChangeSources.RuntimeInternal,
						Value = llmLicenseView,
					},
				};
                var result = await _variableConnectionManager.SetVariableValuesAsync(variableValues);
				_logger.Log($"WriteLLMLicenseManagerVariablesAsync SetVariableValuesAsync Result: {result.Succeeded} - llm: {llmLicenseView}",LogType.Debug);
				// Success depends only on the manager's Succeeded flag, so a rejected write
				// returns false without throwing.
				return result.Succeeded;
			}
			catch (System.Exception ex)
			{
				_logger.Log("WriteLLMLicenseManagerVariablesAsync Value: WriteAsync failed: " +
					ex.Message, LogType.Error);
			}
            return false;
		}

		public async Task<string> ReadLLMLicenseManagerVariableAsync()
		{
			if (this._variableConnectionManager == null) 
                return string.Empty;
			_logger.Log("ReadLLMLicenseManagerVariableAsync Value: LLMLicenseManagerVariableName: " +
                    $"{LLMLicenseManagerVariableName}", LogType.Info);
            try
			{
                // ConfigureAwait(false) lets the rest of the method run without returning to the
                // caller's synchronization context.
                var result = await _variableConnectionManager.GetValueAsync(LLMLicenseManagerVariableName).ConfigureAwait(continueOnCapturedContext: false);
				_logger.Log($"ReadLLMLicenseManagerVariableAsync GetValueAsync Value:  {LLMLicenseManagerVariableName} : {result}", LogType.Info);
				return "empty handles";
			}
			catch (Exception ex)
			{
				_logger.Log("ReadLLMLicenseViewVariableAsync Value: ReadAsync failed: " +
					ex.Message, LogType.Error);
			}
            return "exception";
		}

		public async Task<bool> CheckLLMLicenseManagerVariable()
		{
			try
			{
				// Existence is checked on the variable server before any read, so an undefined
				// variable gives false without a remote call.
				if (_variableServer.IsExistingVariable(LLMLicenseManagerVariableName))
				{
					if (_variableConnectionManager == null)
                        return false;
                    var result = await _variableConnectionManager.GetValueAsync(LLMLicenseManagerVariableName);
					// Any non-null value counts as present. A null value falls through to false.
					if (result != null)
					{
						_logger.Log($"CheckLLMLicenseManagerVariable succeeded {result}", LogType.Debug);
						_logger.Log("CheckLLMLicenseManagerVariable succeeded",LogType.Info);
						return true;
					}
				}
			}
			catch (Exception ex)
			{
				// Failures here are logged as warnings rather than errors, and the check reports
				// false.
				_logger.Log("CheckLLMLicenseManagerVariable failed: " + ex.Message, LogType.Warning);
			}
            return false;
		}
	}
}
