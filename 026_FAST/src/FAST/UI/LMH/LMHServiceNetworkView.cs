/*
 * Writes the LMH network view text and the component count to the variable server in one batch,
 * reads the view variable back for logging, and checks that the variable exists, the same way the
 * function view service does. The IVariableConnectionManager comes from the caller and may be
 * null, in which case writes return false and reads return an empty string. Failures are logged
 * and turned into return values rather than rethrown.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using FAST.UI.Logging.Contracts;
using RaldeRen.Runtime.VariableServer;
using RaldeRen.RemoteService;

namespace FAST.UI.LMH
{
    public class LMHServiceNetworkView : ILMHServiceNetworkView
    {
        #region --- c_tor() ---

        public LMHServiceNetworkView(ILogger logger, IVariableConnectionManager variableConnectionManager)
        {
            _logger = logger;
            _variableConnectionManager = variableConnectionManager;
        }

        #endregion

        #region --- Implementation of ILMHServiceNetworkView ---

        /// <summary>
        /// The batch goes out in one SetVariableValuesAsync call, so the result's Succeeded flag
        /// covers both entries. An exception anywhere in building or sending it is logged and gives
        /// false.
        /// </summary>
        public async Task<bool> WriteLMHNetworkViewVariablesAsync(string lmhNetworkView, int lmhNumberOfComponents)
        {
            if (_variableConnectionManager is null)
                return false;
            
            _logger.Log($"WriteLMHNetworkViewVariablesAsync Value: LMHNetworkViewVariableName: {LMHNetworkViewVariableName}");
            try
            {
                var variableValues = new List<RemValueWithFullName>()
                {
                    new RemValueWithFullName()
                    {
                        VariableFullName = LMHNetworkViewVariableName, 
                        ChangeSource = RemChangeSources.VisualizationDirectWrite, 
                        Value = lmhNetworkView
                    },
                    new RemValueWithFullName()
                    {
                        VariableFullName = LMHNumberOfComponentsVariableName, 
                        ChangeSource = RemChangeSources.VisualizationDirectWrite, 
                        Value = lmhNumberOfComponents
                    }
                };
                var result = await _variableConnectionManager.SetVariableValuesAsync(variableValues);
                _logger.Log($"WriteLMHNetworkViewVariablesAsync SetVariableValuesAsync Result: {result.Succeeded}");
                return result.Succeeded;
            }
            catch (Exception ex)
            {
                _logger.Log("WriteLMHNetworkViewVariablesAsync Value: WriteAsync failed: " + ex.Message, LogType.Error);
                return false;
            }
        }
        
        /// <summary>
        /// Only the log sees the value read. The method returns one fixed marker string after a
        /// successful read and another after an exception.
        /// </summary>
        public async Task<string> ReadLMHNetworkViewVariableAsync()
        {
            if (_variableConnectionManager is null)
                return string.Empty;
            
            _logger.Log($"ReadLMHNetworkViewVariableAsync Value: LMHNetworkViewVariableName: {LMHNetworkViewVariableName}");
            try
            {
                var result = await _variableConnectionManager.GetValueAsync(LMHNetworkViewVariableName).ConfigureAwait(false);
                _logger.Log($"ReadLMHNetworkViewVariableAsync GetValueAsync Value:  {LMHNetworkViewVariableName} : {result}");
                return "empty handles";
            }
            catch (Exception ex)
            {
                _logger.Log("ReadLMHNetworkViewVariableAsync Value: ReadAsync failed: " + ex.Message, LogType.Error);
                return "exception";
            }
        }
        #endregion

        #region --- methods ---

        /// <summary>
        /// A null manager throws inside the try, so it ends in false just like a null value or any
        /// read exception. Only a non-null value gives true.
        /// </summary>
        public async Task<bool> CheckLMHNetworkViewVariable()
        {
            try
            {
                var result = await _variableConnectionManager.GetValueAsync(LMHNetworkViewVariableName).ConfigureAwait(false);
                if (result is not null)
                {
                    _logger.Log($"CheckLMHNetworkViewVariable succeeded {result}");
                    return true;
                }
            }
            catch (Exception ex)
            {
                _logger.Log($"CheckLMHNetworkViewVariable failed: " + ex.Message, LogType.Error);
            }
            return false;
        }
        
        #endregion
        
        #region --- data ---
        
        private readonly ILogger _logger;
        private readonly IVariableConnectionManager? _variableConnectionManager;
        /// <summary>
        /// This holds the same full name as the function view's constant, so writes from either
        /// view overwrite the same server variable.
        /// </summary>
        public const string LMHNetworkViewVariableName = "__FAST.LMH.DeviceTree";
        public const string LMHNumberOfComponentsVariableName = "__FAST.LMH.NumberOfComponents";
        
        #endregion 
    }
}
