using FAST.UI.Logging.Contracts;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RaldeRen.Runtime.VariableServer;

namespace FAST.UI.LEM
{
    /// <summary>
    /// Copies the logbook's target group names into six runtime variables: five fixed slots plus
    /// one slot chosen by the Lanrovel mapping.
    /// </summary>
    public class LEMServiceTargetGroups : ILEMServiceTargetGroups
    {
        /// <summary>
        /// logger
        /// </summary>
        private readonly ILogger _logger;

        /// <summary>
        /// VariableConnectionManager
        /// </summary>
        private readonly IVariableConnectionManager _variableConnectionManager;

        /// <summary>
        /// Variable names for the target groups
        /// </summary>
        public string[] LEMTargetGroupVariableNames { get; set; }

        public LEMServiceTargetGroups(ILogger logger, IVariableConnectionManager variableConnectionManager)
        {
            _logger = logger;
            _variableConnectionManager = variableConnectionManager;
            // The order matters: indexes 0 to 4 receive logbookTargetGroups[0] to [4], and index 5
            // is the Lanrovel slot written from the mapped entry.
            LEMTargetGroupVariableNames = new string[] { "__FAST.LEM.TargetGroups.TargetGroup1", "__FAST.LEM.TargetGroups.TargetGroup2", "__FAST.LEM.TargetGroups.TargetGroup3", "__FAST.LEM.TargetGroups.TargetGroup4", "__FAST.LEM.TargetGroups.TargetGroup5", "__FAST.LEM.TargetGroups.LanrovelTargetGroup" };
        }

        /// <summary>
        /// Both dictionaries are read in the order of their Values, not by key.
        /// logbookTargetGroupsDictionary needs at least five values and
        /// lanrovelTargetGroupMappingDictionary at least two.
        /// </summary>
        public async Task<bool> WriteLEMTargetGroupVariablesAsync(Dictionary<string, string> logbookTargetGroupsDictionary, Dictionary<string, int> lanrovelTargetGroupMappingDictionary)
        {
            if (_variableConnectionManager == null)
            {
                _logger.Log($"WriteLEMTargetGroupVariableAsync value failed: variableServer : null");
                return false;
            }

            _logger.Log($"WriteLEMTargetGroupVariableAsync");

            try
            {
                // A null dictionary or too few entries is logged and gives false.
                var logbookTargetGroups = logbookTargetGroupsDictionary.Values.ToArray();
                var lanrovelTargetGroupMapping = lanrovelTargetGroupMappingDictionary.Values.ToArray();
                _logger.Log($"WriteLEMTargetGroupVariableAsync  VariableFullName: " + LEMTargetGroupVariableNames[1] + " - logbookTargetGroups[1]: " + logbookTargetGroups[1]);

                var variableValues = new List<RaldeRen.RemoteService.RemValueWithFullName>
                {
                    new RaldeRen.RemoteService.RemValueWithFullName()
                    {
                        // All six values are sent in one SetVariableValuesAsync call, and one
                        // Succeeded flag covers the whole batch.
                        VariableFullName = LEMTargetGroupVariableNames[0],
                        ChangeSource = RaldeRen.RemoteService.RemChangeSources.System,
                        Value = logbookTargetGroups[0], //Target group 1
                    },
                    new RaldeRen.RemoteService.RemValueWithFullName()
                    {
                        VariableFullName = LEMTargetGroupVariableNames[1],
                        ChangeSource = RaldeRen.RemoteService.RemChangeSources.System,
                        Value = logbookTargetGroups[1], //Target group 2
                    },
                    new RaldeRen.RemoteService.RemValueWithFullName()
                    {
                        VariableFullName = LEMTargetGroupVariableNames[2],
                        ChangeSource = RaldeRen.RemoteService.RemChangeSources.System,
                        Value = logbookTargetGroups[2], //Target group 3
                    },
                    new RaldeRen.RemoteService.RemValueWithFullName()
                    {
                        VariableFullName = LEMTargetGroupVariableNames[3],
                        ChangeSource = RaldeRen.RemoteService.RemChangeSources.System,
                        Value = logbookTargetGroups[3], //Target group 4
                    },
                    new RaldeRen.RemoteService.RemValueWithFullName()
                    {
                        VariableFullName = LEMTargetGroupVariableNames[4],
                        ChangeSource = RaldeRen.RemoteService.RemChangeSources.System,
                        Value = logbookTargetGroups[4], //Target group 5
                    },
                    new RaldeRen.RemoteService.RemValueWithFullName()
                    {
                        VariableFullName = LEMTargetGroupVariableNames[5],
                        ChangeSource = RaldeRen.RemoteService.RemChangeSources.System,
                        Value = logbookTargetGroups[(lanrovelTargetGroupMapping[1]) - 1], // Lanrovel targetgroup
                    }
                };

                // As in the reset service, ConfigureAwait(false) keeps the continuation off the
                // caller's context.
                var result = await _variableConnectionManager.SetVariableValuesAsync(variableValues).ConfigureAwait(false);

                _logger.Log($"WriteLEMTargetGroupVariableAsync SetVariableValuesAsync: {result.Succeeded}");

                return result.Succeeded;
            }
            catch (Exception ex)
            {
                _logger.Log("WriteLEMTargetGroupVariableAsync Value: WriteAsync failed: " + ex.Message, LogType.ERR);
                return false;
            }
        }
    }
}
