/*
 * Publishes a logbook and its entry counts to named variables on a variable server, and clears the
 * logbook's request and control variables afterwards. The logger, the connection manager and the
 * variable server come in through the constructor. The variable server is used only to test
 * whether the logbook variable exists. All reads and batched writes go through the connection
 * manager. Each write method builds a list of name/value pairs, sends it in one
 * SetVariableValuesAsync call and turns the batch outcome into a bool. Exceptions raised inside
 * these methods' try blocks are logged and reported as false rather than rethrown.
 */
using FAST.UI.Logging.Contracts;

using System.Collections.Generic;
using System.Threading.Tasks;

using RaldeRen.RemoteService;
using RaldeRen.Runtime.VariableServer;

namespace FAST.UI.LEM
{
    /// <summary>
    /// Holds no state besides the three injected services, so every call works only on the current
    /// server values and the arguments passed in.
    /// </summary>
    public class LEMServiceLogbook : ILEMServiceLogbook
    {
        private readonly ILogger _logger;
        private readonly IVariableConnectionManager _variableConnectionManager;

        /// <summary>
        /// Used only by CheckLEMLogbookVariable, for the existence test before a value read.
        /// </summary>
        private readonly IVariableServer _variableServer;

        /// <summary>
        /// The arguments are stored without null checks. The write and reset methods test the
        /// connection manager for null on each call instead, and return false when it is missing.
        /// </summary>
        public LEMServiceLogbook(
            ILogger logger,
            IVariableConnectionManager variableConnectionManager, 
            IVariableServer variableServer)
        {
            this._logger = logger;
            this._variableConnectionManager = variableConnectionManager;
            this._variableServer = variableServer;
        }

        /// <summary>
        /// These names must match the variable names defined in the RaldeRen project exactly. A
        /// mismatch makes the existence check return false or makes the writes fail.
        /// </summary>
        public const string LEMJsonLogbookVariableName = "__FAST.LEM.Logbook";
        public const string LEMNumberOfLogbookItemsVariableName = "__FAST.LEM.NumberOfLogbookItems";
        public const string LEMNumberOfPageLogbookItemsVariableName = "__FAST.LEM.NumberOfPageLogbookItems";
        public const string LEMUpdateLogbookVariableName = "__FAST.LEM.UpdateLogbook";
        public const string LEMDeleteLogbookVariableName = "__FAST.LEM.DeleteLogbook";
        public const string LEMRequestLogbookFilterVariableName = "__FAST.LEM.RequestLogbookFilter";
        public const string LEMRequestLogbookTriggerVariableName = "__FAST.LEM.RequestLogbookTrigger";
        /// <summary>
        /// The last two names use the LMH prefix instead of LEM. Only
        /// ResetLMHInstanceIdVariableAsync writes them, and it writes both in one batch.
        /// </summary>
        public const string LMHInstanceIdVariableName = "__FAST.LMH.ComponentInstanceID";
        public const string LMHResetInstanceIdVariableName = "__FAST.LMH.ResetComponentInstanceID";

        /// <summary>
        /// Returns true only when the variable exists and its read value is non-null. A missing
        /// variable returns false at once, a null value falls through to the final return false,
        /// and an exception from either call is logged as an error before returning false.
        /// </summary>
        public async Task<bool> CheckLEMLogbookVariable()
        {
            try
            {
                if (_variableServer.IsExistingVariable(LEMJsonLogbookVariableName))
                {

                    // ConfigureAwait(false) lets the rest of the method continue on any thread
                    // instead of the captured context. Nothing after it depends on that context.
                    var result = await _variableConnectionManager.GetValueAsync(LEMJsonLogbookVariableName).ConfigureAwait(false);

                    if (result != null)
                    {
                        // The value is formatted into the log text, so a large logbook JSON makes
                        // this log line equally large.
                        _logger.Log($"CheckLEMLogbookVariable succeeded {result}");
                        return true;
                    }
                }
                else
                { 
                    return false;
                }
            }
            catch (System.Exception ex)
            {
                _logger.Log("CheckLEMLogbookVariable failed: " + ex.Message, LogType.Error);
            }
            // Reached when the variable exists but its value is null, or after the catch block has
            // logged an exception.
            return false;
        }

        /// <summary>
        /// The arguments do not map in the order they appear. For example, ("[...]", 20, 135)
        /// writes 135 to NumberOfLogbookItems, the JSON to Logbook and 20 to
        /// NumberOfPageLogbookItems. The page count is an int and the total is a uint, so each
        /// variable receives its value with a different numeric type.
        /// </summary>
        public async Task<bool> WriteLEMLogbookVariablesAsync(string jsonLogbook, int lengthLogbookEntries, uint numberOfLogbookEntries)
        {
            if (_variableConnectionManager == null)
            {
                _logger.Log($"WriteLEMLogbookVariablesAsync value failed: variableServer : null");
                return false;
            }

            _logger.Log($"WriteLEMLogbookVariablesAsync Value: LEMLogbookVariableName: {LEMJsonLogbookVariableName}");
            try
            {
                // The three values go out in a single batch: total count, JSON, page count. Each
                // is tagged LocalLogic as its change source.
                var valueWrites = new List<RemValueWithFullName>
                    {
                        new RemValueWithFullName
                        {
                           VariableFullName=LEMNumberOfLogbookItemsVariableName,
                           Value = numberOfLogbookEntries,
                           ChangeSource=RemChangeSources.LocalLogic
                        },
                        new RemValueWithFullName
                          {
                           VariableFullName = LEMJsonLogbookVariableName,
                           Value = jsonLogbook,
                           ChangeSource = RemChangeSources.LocalLogic
                          },
                         new RemValueWithFullName
                          {
                           VariableFullName = LEMNumberOfPageLogbookItemsVariableName,
                           Value = lengthLogbookEntries,
                           ChangeSource = RemChangeSources.LocalLogic
                          }
                    };

                // Only the batch-level Succeeded flag is inspected. A partial failure is therefore
                // reported the same way as a full one, with no detail about which variable failed.
                var result = await _variableConnectionManager.SetVariableValuesAsync(valueWrites).ConfigureAwait(false);

                _logger.Log($"WriteLEMLogbookVariablesAsync SetVariableValuesAsync: {result.Succeeded}");
                return result.Succeeded;
            }
            catch (System.Exception ex)
            {
                _logger.Log("WriteLEMLogbookVariablesAsync Value: WriteAsync failed: " + ex.Message, LogType.Error);
                // Both a thrown exception and an unsuccessful result give false, so callers cannot
                // tell the two apart from the return value.
                return false;
            }

        }


        /// <summary>
        /// Writes false to the update flag so that a later true on the server can be seen as a new
        /// update request.
        /// </summary>
        public async Task<bool> ResetLEMUpdateLogbookVariableAsync()
        {
            if (_variableConnectionManager == null)
            {
                _logger.Log($"ResetLEMUpdateLogbookVariableAsync value failed: variableServer : null");
                return false;
            }

            try
            {
                var valueWrites = new List<RemValueWithFullName>
                    {
                        new RemValueWithFullName
                        {
                           VariableFullName=LEMUpdateLogbookVariableName,
                           Value = false,
                           ChangeSource=RemChangeSources.LocalLogic
                        }
                    };

                // The same single-call batch pattern as the logbook write, here with a list of one
                // item.
                var result = await _variableConnectionManager.SetVariableValuesAsync(valueWrites).ConfigureAwait(false);

                _logger.Log($"ResetLEMUpdateLogbookVariableAsync SetVariableValuesAsync Result: {result.Succeeded}");
                return result.Succeeded;
            }
            catch (System.Exception ex)
            {
                _logger.Log("ResetLEMUpdateLogbookVariableAsync Value: WriteAsync failed: " + ex.Message, LogType.Error);
                return false;
            }

        }


        /// <summary>
        /// Clears the request trigger by writing false, in the same way as the update flag.
        /// </summary>
        public async Task<bool> ResetLEMRequestLogbookTriggerVariableAsync()
        {
            if (_variableConnectionManager == null)
            {
                _logger.Log($"ResetLEMRequestLogbookTriggerVariableAsync value failed: variableServer : null");
                return false;
            }

            try
            {
                var valueWrites = new List<RemValueWithFullName>
                    {
                        new RemValueWithFullName
                        {
                           VariableFullName=LEMRequestLogbookTriggerVariableName,
                           Value = false,
                           ChangeSource=RemChangeSources.LocalLogic
                        }
                    };

                var result = await _variableConnectionManager.SetVariableValuesAsync(valueWrites).ConfigureAwait(false);

                _logger.Log($"ResetLEMRequestLogbookTriggerVariableAsync SetVariableValuesAsync Result: {result.Succeeded}");
                return result.Succeeded;
            }
            catch (System.Exception ex)
            {
                _logger.Log("ResetLEMRequestLogbookTriggerVariableAsync Value: WriteAsync failed: " + ex.Message, LogType.Error);
                return false;
            }

        }


        /// <summary>
        /// Unlike the other resets, this variable takes a string, so it is cleared with an empty
        /// string rather than false.
        /// </summary>
        public async Task<bool> ResetLEMRequestLogbookFilterVariableAsync()
        {
            if (_variableConnectionManager == null)
            {
                _logger.Log($"ResetLEMRequestLogbookFilterVariableAsync value failed: variableServer : null");
                return false;
            }

            try
            {
                var valueWrites = new List<RemValueWithFullName>
                    {
                        new RemValueWithFullName
                        {
                           VariableFullName=LEMRequestLogbookFilterVariableName,
                           Value = "",
                           ChangeSource=RemChangeSources.LocalLogic
                        }
                    };

                var result = await _variableConnectionManager.SetVariableValuesAsync(valueWrites).ConfigureAwait(false);

                _logger.Log($"ResetLEMRequestLogbookFilterVariableAsync SetVariableValuesAsync Result: {result.Succeeded}");
                return result.Succeeded;
            }
            catch (System.Exception ex)
            {
                _logger.Log("ResetLEMRequestLogbookFilterVariableAsync Value: WriteAsync failed: " + ex.Message, LogType.Error);
                return false;
            }
        }

        /// <summary>
        /// Clears the delete flag by writing false. The log texts in this method carry the
        /// update-flag method's name, so its entries cannot be told apart from that method's by
        /// text alone.
        /// </summary>
        public async Task<bool> ResetLEMDeleteLogbookVariableAsync()
        {
            if (_variableConnectionManager == null)
            {
                _logger.Log($"ResetLEMUpdateLogbookVariableAsync value failed: variableServer : null");
                return false;
            }

            try
            {
                var valueWrites = new List<RemValueWithFullName>
                    {
                        new RemValueWithFullName
                        {
                           VariableFullName=LEMDeleteLogbookVariableName,
                           Value = false,
                           ChangeSource=RemChangeSources.LocalLogic
                        }
                    };

                var result = await _variableConnectionManager.SetVariableValuesAsync(valueWrites).ConfigureAwait(false);

                _logger.Log($"ResetLEMUpdateLogbookVariableAsync SetVariableValuesAsync Result: {result.Succeeded}");
                return result.Succeeded;
            }
            catch (System.Exception ex)
            {
                _logger.Log("ResetLEMUpdateLogbookVariableAsync Value: WriteAsync failed: " + ex.Message, LogType.Error);
                return false;
            }

        }

        /// <summary>
        /// Resets the instance id and its reset flag together in one batch, so both values succeed
        /// or fail as one reported outcome.
        /// </summary>
        public async Task<bool> ResetLMHInstanceIdVariableAsync()
        {
            if (_variableConnectionManager == null)
            {
                _logger.Log($"ResetLEMInstanceIdVariableAsync value failed: variableServer : null");
                return false;
            }

            try
            {
                var valueWrites = new List<RemValueWithFullName>
                    {
                        new RemValueWithFullName
                        {
                           // The id is written as the string "0x0", not as a number, so the target
                           // variable must accept a string value.
                           VariableFullName=LMHInstanceIdVariableName,
                           Value = "0x0",
                           ChangeSource=RemChangeSources.LocalLogic
                        },
                        new RemValueWithFullName
                        {
                           VariableFullName=LMHResetInstanceIdVariableName,
                           Value = false,
                           ChangeSource=RemChangeSources.LocalLogic
                        }
                    };

                var result = await _variableConnectionManager.SetVariableValuesAsync(valueWrites).ConfigureAwait(false);

                _logger.Log($"ResetLEMInstanceIdVariableAsync SetVariableValuesAsync Result: {result.Succeeded}");
                return result.Succeeded;
            }
            catch (System.Exception ex)
            {
                _logger.Log("ResetLEMInstanceIdVariableAsync Value: WriteAsync failed: " + ex.Message, LogType.Error);
                return false;
            }

        }

    }
}
