/*
 * Reads and writes the LEM logbook variables on a remote variable server through
 * IVariableConnectionManager. CheckLEMLogbookVariable only tests that the JSON logbook variable
 * yields a value, WriteLEMLogbookVariablesAsync publishes the logbook JSON with its two counts,
 * and the Reset methods write flags back to false. Each write puts all its values into one
 * SetVariableValuesAsync call and returns the reported result.Succeeded. No exception leaves any
 * method: a null manager or a thrown exception is logged and turned into false.
 */
using FAST.UI.Logging.Contracts;
using System.Collections.Generic;
using System.Threading.Tasks;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.Shared;
using RaldeRen.Runtime.VariableServer;

namespace FAST.UI.LEM
{
    public class LEMServiceLogbook: ILEMServiceLogbook
    {
        private readonly ILogger _logger;
        /// <summary>
        /// Assigned once in the constructor; each write method checks it for null before use.
        /// </summary>
        private readonly IVariableConnectionManager _variableConnectionManager;

        /// <summary>
        /// Holds the logbook as JSON text; CheckLEMLogbookVariable reads it and
        /// WriteLEMLogbookVariablesAsync writes it.
        /// </summary>
        public const string LEMJsonLogbookVariableName = @"__FAST.LEM.Logbook";
        /// <summary>
        /// Receives numberOfLogbookEntries as a uint in the same batch as the JSON.
        /// </summary>
        public const string LEMNumberOfLogbookItemsVariableName = @"__FAST.LEM.NumberOfLogbookItems";
        /// <summary>
        /// Receives lengthLogbookEntries as an int in the same batch as the JSON.
        /// </summary>
        public const string LEMNumberOfPageLogbookItemsVariableName = @"__FAST.LEM.NumberOfPageLogbookItems";
        /// <summary>
        /// Written back to false by ResetLEMUpdateLogbookVariableAsync.
        /// </summary>
        public const string LEMUpdateLogbookVariableName = @"__FAST.LEM.UpdateLogbook";
        /// <summary>
        /// Written back to false by ResetLEMDeleteLogbookVariableAsync.
        /// </summary>
        public const string LEMDeleteLogbookVariableName = @"__FAST.LEM.DeleteLogbook";
        public const string LEMRequestLogbookFilterVariableName = @"__FAST.LEM.RequestLogbookFilter";
        /// <summary>
        /// Written back to false by ResetLEMRequestLogbookTriggerVariableAsync.
        /// </summary>
        public const string LEMRequestLogbookTriggerVariableName = @"__FAST.LEM.RequestLogbookTrigger";
        /// <summary>
        /// ResetLMHInstanceIdVariableAsync writes the string "0x0" here, not a number.
        /// </summary>
        public const string LMHInstanceIdVariableName = @"__FAST.LMH.ComponentInstanceID";
        /// <summary>
        /// Cleared to false in the same batch as the instance id.
        /// </summary>
        public const string LMHResetInstanceIdVariableName = @"__FAST.LMH.ResetComponentInstanceID";

        /// <summary>
        /// Stores both dependencies as given; neither argument is checked here.
        /// </summary>
        public LEMServiceLogbook(ILogger logger, IVariableConnectionManager variableConnectionManager)
        {
            _logger = logger;
            _variableConnectionManager = variableConnectionManager;
        }

        /// <summary>
        /// Returns true only when the read yields a non-null value. A null value gives false, and
        /// so does any exception from the read; a null manager also lands there, because the
        /// resulting NullReferenceException is thrown inside the try.
        /// </summary>
        public async Task<bool> CheckLEMLogbookVariable()
        {
            try
            {
                // ConfigureAwait(false), used on every await in this class, lets the code after
                // the await run without returning to the caller's synchronization context.
                var value = await _variableConnectionManager.GetValueAsync(LEMJsonLogbookVariableName)
                    .ConfigureAwait(false);

                if (value != null)
                {
                    _logger.Log($"CheckLEMLogbookVariable succeeded {value}");
                    return true;
                }
            }
            catch (System.Exception ex)
            {
                _logger.Log($"CheckLEMLogbookVariable failed: {ex.Message}",LogType.Error);
            }

            return false;
        }

        /// <summary>
        /// Sends three values in one call: the uint total, the JSON text and the int page length.
        /// The bool returned is the single Succeeded flag reported for that call.
        /// </summary>
        public async Task<bool> WriteLEMLogbookVariablesAsync(string jsonLogbook, int lengthLogbookEntries, uint numberOfLogbookEntries)
        {
            // Returns before logging or building anything, so nothing is sent without a manager.
            if (_variableConnectionManager == null)
            {
                _logger.Log(@"WriteLEMLogbookVariablesAsync value failed: variableServer : null");
                return false;
            }

            _logger.Log($@"WriteLEMLogbookVariablesAsync Value: LEMLogbookVariableName: {LEMJsonLogbookVariableName}");
            try
            {
                // Each entry carries the variable's full name and is tagged
                // RemChangeSources.FromClient, as in every write below.
                var variableValues = new List<RemValueWithFullName>
                {
                    new RemValueWithFullName
                    {
                        VariableFullName = LEMNumberOfLogbookItemsVariableName,
                        ChangeSource = RemChangeSources.FromClient,
                        Value = numberOfLogbookEntries
                    },
                    new RemValueWithFullName
                    {
                        VariableFullName = LEMJsonLogbookVariableName,
                        ChangeSource = RemChangeSources.FromClient,
                        Value = jsonLogbook
                    },
                    new RemValueWithFullName
                    {
                        VariableFullName = LEMNumberOfPageLogbookItemsVariableName,
                        ChangeSource = RemChangeSources.FromClient,
                        Value = lengthLogbookEntries
                    }
                };

                // A result with Succeeded false is logged and passed on without a retry; only
                // thrown exceptions reach the catch.
                var result = await _variableConnectionManager.SetVariableValuesAsync(variableValues).ConfigureAwait(false);
                _logger.Log($@"WriteLEMLogbookVariablesAsync SetVariableValuesAsync: {result.Succeeded}");
                return result.Succeeded;
            }
            catch (System.Exception ex)
            {
                _logger.Log($@"WriteLEMLogbookVariablesAsync Value: WriteAsync failed: {ex.Message}", LogType.Error);
                return false;
            }
        }

        /// <summary>
        /// Writes false to the update-logbook flag, with the same null, result and exception
        /// handling as the write above.
        /// </summary>
        public async Task<bool> ResetLEMUpdateLogbookVariableAsync()
        {
            if (_variableConnectionManager == null)
            {
                _logger.Log(@"ResetLEMUpdateLogbookVariableAsync value failed: variableServer : null");
                return false;
            }
            try
            {
                var variableValues = new List<RemValueWithFullName>
                {
                    new RemValueWithFullName
                    {
                        VariableFullName = LEMUpdateLogbookVariableName,
                        ChangeSource = RemChangeSources.FromClient,
                        Value = false
                    }
                };

                var result = await _variableConnectionManager.SetVariableValuesAsync(variableValues).ConfigureAwait(false);
                _logger.Log($@"ResetLEMUpdateLogbookVariableAsync SetVariableValuesAsync Result: {result.Succeeded}");
                return result.Succeeded;
            }
            catch (System.Exception ex)
            {
                _logger.Log($@"ResetLEMUpdateLogbookVariableAsync Value: WriteAsync failed: {ex.Message}", LogType.Error);
                return false;
            }
        }

        /// <summary>
        /// Clears the request-logbook trigger flag with the same handling.
        /// </summary>
        public async Task<bool> ResetLEMRequestLogbookTriggerVariableAsync()
        {
            if (_variableConnectionManager == null)
            {
                _logger.Log(@"ResetLEMRequestLogbookTriggerVariableAsync value failed: variableServer : null");
                return false;
            }
            try
            {
                var variableValues = new List<RemValueWithFullName>
                {
                    new RemValueWithFullName
                    {
                        VariableFullName = LEMRequestLogbookTriggerVariableName,
                        ChangeSource = RemChangeSources.FromClient,
                        Value = false
                    }
                };

                var result = await _variableConnectionManager.SetVariableValuesAsync(variableValues).ConfigureAwait(false);
                _logger.Log($@"ResetLEMRequestLogbookTriggerVariableAsync SetVariableValuesAsync Result: {result.Succeeded}");
                return result.Succeeded;
            }
            catch (System.Exception ex)
            {
                _logger.Log($@"ResetLEMRequestLogbookTriggerVariableAsync Value: WriteAsync failed: {ex.Message}", LogType.Error);
                return false;
            }
        }

        /// <summary>
        /// Clears the delete-logbook flag with the same handling.
        /// </summary>
        public async Task<bool> ResetLEMDeleteLogbookVariableAsync()
        {
            if (_variableConnectionManager == null)
            {
                _logger.Log(@"ResetLEMUpdateLogbookVariableAsync value failed: variableServer : null");
                return false;
            }
            try
            {
                var variableValues = new List<RemValueWithFullName>
                {
                    new RemValueWithFullName
                    {
                        VariableFullName = LEMDeleteLogbookVariableName,
                        ChangeSource = RemChangeSources.FromClient,
                        Value = false
                    }
                };

                var result = await _variableConnectionManager.SetVariableValuesAsync(variableValues).ConfigureAwait(false);
                _logger.Log($@"ResetLEMUpdateLogbookVariableAsync SetVariableValuesAsync Result: {result.Succeeded}");
                return result.Succeeded;
            }
            catch (System.Exception ex)
            {
                _logger.Log($@"ResetLEMUpdateLogbookVariableAsync Value: WriteAsync failed: {ex.Message}", LogType.Error);
                return false;
            }
        }

        /// <summary>
        /// Sets the instance id to "0x0" and clears its reset flag together, so both values go in
        /// one SetVariableValuesAsync call and share one Succeeded result.
        /// </summary>
        public async Task<bool> ResetLMHInstanceIdVariableAsync()
        {
            if (_variableConnectionManager == null)
            {
                _logger.Log(@"ResetLEMInstanceIdVariableAsync value failed: variableServer : null");
                return false;
            }
            try
            {
                var variableValues = new List<RemValueWithFullName>
                {
                    new RemValueWithFullName
                    {
                        VariableFullName = LMHInstanceIdVariableName,
                        ChangeSource = RemChangeSources.FromClient,
                        Value = "0x0"
                    },
                    new RemValueWithFullName
                    {
                        VariableFullName = LMHResetInstanceIdVariableName,
                        ChangeSource = RemChangeSources.FromClient,
                        Value = false
                    }
                };

                var result = await _variableConnectionManager.SetVariableValuesAsync(variableValues).ConfigureAwait(false);
                _logger.Log($@"ResetLEMInstanceIdVariableAsync SetVariableValuesAsync Result: {result.Succeeded}");
                return result.Succeeded;
            }
            catch (System.Exception ex)
            {
                _logger.Log($@"ResetLEMInstanceIdVariableAsync Value: WriteAsync failed: {ex.Message}", LogType.Error);
                return false;
            }
        }
    }
}
