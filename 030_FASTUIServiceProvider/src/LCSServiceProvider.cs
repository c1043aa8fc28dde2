using FAST.UI.DataProcessing.Contracts;
using FAST.UI.Logging.Contracts;
using FAST.UI.Service.Provider.Contracts;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using FAST.UI.Communication.OPCUA;
using FAST.UI.Communication.OPCUA.Contracts;
using FAST.UI.LCS.Contracts;

namespace FAST.UI.Service.Provider
{
    /// <summary>
    /// Interface for the LCS service
    /// </summary>
    public class LCSServiceProvider : ILCSServiceProvider
    {
        /// <summary>
        /// Stores the reference to the logger instance.
        /// </summary>
        private readonly ILogger _logger;

        /// <summary>
        /// Stores the reference to the instance of the json serializer.
        /// </summary>
        private readonly IJsonHandling _jsonHandling;

        /// <summary>
        /// Stores the reference to the instance of the OPCUA service for LCS.
        /// </summary>
        private readonly IOPCUAService _lcsOPCUAService;

        /// <summary>
        /// Gets and sets the instance id.
        /// </summary>
        public IntPtr _instanceId;

        /// <summary>
        /// Gets and sets the LCS asset for the asset editor.
        /// </summary>
        public ILCS LCSCommissioningSequencer { get; set; }

        /// <summary>
        /// Gets and sets the event raised if a new asset is changed.
        /// </summary>
        public event EventHandler<LCSChangedEventArgs> LCSChanged;

        /// <summary>
        /// Gets and sets a complete lcs commissioning sequencer list of all assets available for the opc ua service.
        /// </summary>
        public ILCSCommissioningSequencerList LCSCommissioningSequencerList { get; set; }

        /// <summary>
        /// Gets and sets a lcs commissioning sequencer tree built out of folders and entires.
        /// </summary>
        public List<ILCSCommissioningSequencerTree> LCSCommissioningSequencerTree { get; set; }

        /// <summary>
        /// Gets or sets the LCS service active flag.
        /// </summary>
        public bool LCSServiceActive { get; set; } = false;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="logger">Reference to the logger instance.</param>
        /// <param name="lamOPCUAService">Reference to the opc ua LCSOPCUAService service for the lamOPCUAService.</param>
        /// <param name="jsonHandling">Reference to the json serialization handling instance.</param>
        public LCSServiceProvider(ILogger logger, IOPCUAService lamOPCUAService, IJsonHandling jsonHandling)
        {
            // Stores the reference to the logger instance.
            _logger = logger;

            // Stores the reference to the instance of the json serializer.
            _jsonHandling = jsonHandling;

            // Stores the reference to the instance of the LAMOPCUAService service instance.
            _lcsOPCUAService = lamOPCUAService;
        }

        /// <summary>
        /// Inits all lcs commissioning sequencer service methods.
        /// </summary>
        /// <returns>True if callback from opc ua for lcs service was receiveds successfully - otherwise false.</returns>
        public async Task<bool> Init()
        {
            // The log lines around the client call mark where it starts and where it finishes.
            _logger.Log($" InitOPCUAClient Init --> ");

            // Call OPCUA service to get a lcs commissioning sequencer in fasr ui
            IOPCUAData data = _lcsOPCUAService.InitOPCUAClientCommissioningSequencer();
            _logger.Log($" InitOPCUAClient Init <-- ");

            // Process request asset list
            bool success = LCSChangedFunction(data);
            _logger.Log($" InitOPCUAClient Init Success: {success} ");
            // Returns the processing result.
            return success;
        }

        /// <summary>
        /// Processes an update for a lcs commissioning sequencer.
        /// </summary>
        /// <param name="data">The changed opcua data.</param>
        /// <returns>True if process result was successful - otherwise false.</returns>
        public bool LCSChangedFunction(IOPCUAData data)
        {
            // Parses the changed data content
            OPCUAData parsed = (OPCUAData)data;

            // Leave if parsed data is null
            _logger.Log($" LCSServiceInterface: LCSChangedFunction ");
            // The cast above throws for any type other than OPCUAData, so only null input returns
            // false here.
            if (parsed == null)
                return false;

            // New ILAM LAList Content found
            LCSChangedEventArgs lcsContentData = new LCSChangedEventArgs
            {
                CommissioningSequencers = parsed.CommissioningSequencers,
            };

            // Now raise the LAM changed for the data
            _logger.Log($"LMHServiceInterface: LAMChangedFunction OnLAMChanged ");
            // Subscribers receive only the commissioning sequencers; other fields of the data are
            // not forwarded.
            OnLCSChanged(lcsContentData);
            return true;
        }

        /// <summary>
        /// Taking care of content changed for lcs commissioning sequencer.
        /// </summary>
        /// <param name="e">The event argument which raises as time event fires.</param>
        public virtual void OnLCSChanged(LCSChangedEventArgs e)
        {
            // Try to call lcs changed method
            _logger.Log("OnContentChanged ");
            // Without any subscriber the update is dropped and only an error is logged.
            if (LCSChanged != null)
            {
                // Invoke method
                LCSChanged(this, e);
                // This is logged after every handler has returned; an exception from a handler
                // propagates to the caller.
                _logger.Log("LAMServiceProvider: LCSChanged was successfully! ");
            }
            else
            {
                // Logs information about that the method for on lcs changed not was set.
                _logger.Log(LogType.Error, "LCSServiceProvider: LCSChanged is null! ");
            }
        }

        /// <summary>
        /// Gets the lcs commissioning sequencer view.
        /// </summary>
        /// <param name="path">The html path to the lcs view instance.</param>
        /// <returns>The html string view with the lcs commissioning sequencers.</returns>
        private ILCS GetLCSCommissioningSequencer(string path)
        {
            // This always returns null.
            return null;
        }
    }


}
