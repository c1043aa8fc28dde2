/*
 * Reads and writes the LMH function view variables on the variable server through an
 * IVariableConnectionManager supplied by the caller, and logs each step. A write sends the view
 * text and the component count together in one batch, while the read and check methods query only
 * the view variable. Every method catches exceptions, logs them and reports failure through its
 * return value instead of throwing. A null manager makes the write return false and the read
 * return an empty string.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using FAST.UI.Logging.Contracts;
using RaldeRen.Runtime.VariableServer;
using RaldeRen.RemoteService;

namespace FAST.UI.LMH
{
    public class LMHServiceFunctionView : ILMHServiceFunctionView
    {
        #region --- c_tor() ---

        public LMHServiceFunctionView(ILogger logger, IVariableConnectionManager variableConnectionManager)
        {
            _logger = logger;
            _variableConnectionManager = variableConnectionManager;
        }

        #endregion

        #region --- Implementation of ILMHServiceFunctionView ---

        /// <summary>
        /// Both entries use the direct visualization write change source. Success is exactly the
        /// Succeeded flag of the batch result, and any exception while building or sending the
        /// batch yields false.
        /// </summary>
        public async Task<bool> WriteLMHFunctionViewVariablesAsync(string lmhFunctionView, int lmhNumberOfComponents)
        {
            if (_variableConnectionManager is null)
                return false;
            
            _logger.Log($"WriteLMHFunctionViewVariablesAsync Value: LMHFunctionViewVariableName: {LMHFunctionViewVariableName}");
            try
            {
                var variableValues = new List<RemValueWithFullName>()
                {
                    new RemValueWithFullName()
                    {
                        VariableFullName = LMHFunctionViewVariableName, 
                        ChangeSource = RemChangeSources.VisualizationDirectWrite, 
                        Value = lmhFunctionView
                    },
                    new RemValueWithFullName()
                    {
                        VariableFullName = LMHNumberOfComponentsVariableName, 
                        ChangeSource = RemChangeSources.VisualizationDirectWrite, 
                        Value = lmhNumberOfComponents
                    }
                };
                var result = await _variableConnectionManager.SetVariableValuesAsync(variableValues);
                _logger.Log($"WriteLMHFunctionViewVariablesAsync SetVariableValuesAsync Result: {result.Succeeded}");
                return result.Succeeded;
            }
            catch (Exception ex)
            {
                _logger.Log("WriteLMHFunctionViewVariablesAsync Value: WriteAsync failed: " + ex.Message, LogType.Error);
                return false;
            }
        }
        
        #endregion

        #region --- LMH Function View read call

        /// <summary>
        /// The value read is only logged, so the variable's content reaches only the log. Callers
        /// receive one fixed marker string after a successful read and another when the read
        /// throws.
        /// </summary>
        public async Task<string> ReadLMHFunctionViewVariableAsync()
        {
            if (_variableConnectionManager is null)
                return string.Empty;
            
            _logger.Log($"ReadLMHFunctionViewVariableAsync Value: LMHFunctionViewVariableName: {LMHFunctionViewVariableName}");
            try
            {
                var result = await _variableConnectionManager.GetValueAsync(LMHFunctionViewVariableName).ConfigureAwait(false);
                _logger.Log($"ReadLMHFunctionViewVariableAsync GetValueAsync Value:  {LMHFunctionViewVariableName} : {result}");
                return "empty handles";
            }
            catch (Exception ex)
            {
                _logger.Log("ReadLMHFunctionViewVariableAsync Value: ReadAsync failed: " + ex.Message, LogType.Error);
                return "exception";
            }
        }

        #endregion

        #region --- methods ---

        /// <summary>
        /// Returns true only when the read yields a non-null value. A null result, a thrown
        /// exception or a null manager, which throws inside the try, all end in false.
        /// </summary>
        public async Task<bool> CheckLMHFunctionViewVariable()
        {
            try
            {
                var result = await _variableConnectionManager.GetValueAsync(LMHFunctionViewVariableName).ConfigureAwait(false);
                if (result is not null)
                {
                    _logger.Log($"CheckLMHFunctionViewVariable succeeded {result}");
                    return true;
                }
            }
            catch (Exception ex)
            {
                _logger.Log($"CheckLMHFunctionViewVariable failed: " + ex.Message, LogType.Error);
            }
            return false;
        }
        
        #endregion
        
        #region --- data ---
        
        private readonly ILogger _logger;
        private readonly IVariableConnectionManager? _variableConnectionManager;
        /// <summary>
        /// This is the same full name as the network view's constant, so both views target one
        /// server variable.
        /// </summary>
        public const string LMHFunctionViewVariableName = "__FAST.LMH.DeviceTree";
        public const string LMHNumberOfComponentsVariableName = "__FAST.LMH.NumberOfComponents";
        
        #endregion
    }
}
