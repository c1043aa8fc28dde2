using FAST.UI.DataProcessing.Contracts;
using FAST.UI.Logging.Contracts;
using FAST.UI.Service.Provider.Contracts;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using FAST.UI.Communication.OPCUA;
using FAST.UI.Communication.OPCUA.Contracts;
using FAST.UI.LAM.Contracts;

namespace FAST.UI.Service.Provider
{
    /// <summary>
    /// Interface for the LAM service
    /// </summary>
    public class LAMServiceProvider : ILAMServiceProvider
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
        /// Stores the reference to the instance of the OPCUA service for LAM.
        /// </summary>
        private readonly IOPCUAService _lamOPCUAService;

        /// <summary>
        /// Gets and sets the instance id.
        /// </summary>
        public IntPtr _instanceId;

        /// <summary>
        /// Gets and sets the LAM asset for the asset editor.
        /// </summary>
        public ILAM LAMAssetView { get; set; }

        /// <summary>
        /// Gets and sets the event raised if a new asset is changed.
        /// </summary>
        public event EventHandler<LAMChangedEventArgs> LAMChanged;

        /// <summary>
        /// Gets and sets a complete lam asset list of all assets  available for the opc ua service.
        /// </summary>
        public ILAMAssetList LAMAssetList { get; set; }

        /// <summary>
        /// Gets and sets a lam asset tree built out of folders and entires.
        /// </summary>
        public List<ILAMAssetTree> LAMAssetTree { get; set; }

        /// <summary>
        /// Gets or sets the asset service active.
        /// </summary>
        public bool LAMServiceActive { get; set; } = false;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="logger">Reference to the logger instance.</param>
        /// <param name="lamOPCUAService">Reference to the opc ua LAMServiceProvider service for the lamOPCUAService.</param>
        /// <param name="jsonHandling">Reference to the json serialization handling instance.</param>
        public LAMServiceProvider(ILogger logger, IOPCUAService lamOPCUAService, IJsonHandling jsonHandling)
        {
            // Stores the reference to the logger instance.
            _logger = logger;

            // Stores the reference to the instance of the json serializer.
            _jsonHandling = jsonHandling;

            // Stores the reference to the instance of the LAMOPCUAService service instance.
            _lamOPCUAService = lamOPCUAService;
        }

        /// <summary>
        /// Inits all lam asset service methods.
        /// </summary>
        /// <returns>True if callback from opc ua for lam service was receiveds successfully - otherwise false.</returns>
        public async Task<bool> Init()
        {
            // The log lines around the client call mark where it starts and where it finishes.
            _logger.Log($" InitOPCUAClient Init --> ");

            // Call OPCUA service to get a lam asset in fasr ui
            IOPCUAData data = _lamOPCUAService.InitOPCUAClientAssetsManagement();
            _logger.Log($" InitOPCUAClient Init <-- ");

            // Process request asset list
            bool success = LAMChangedFunction(data);
            _logger.Log($" InitOPCUAClient Init Success: {success} ");
            // This always returns true; the result of processing the data is only written to the
            // log.
            return true;
        }

        /// <summary>
        /// Processes an update for a lam asset.
        /// </summary>
        /// <param name="data">The changed opcua data.</param>
        /// <returns>True if process result was successful - otherwise false.</returns>
        public bool LAMChangedFunction(IOPCUAData data)
        {
            // Parses the changed data content
            OPCUAData parsed = (OPCUAData)data;

            // Leave if parsed data is null
            _logger.Log($" LAMServiceInterface: LAMChangedFunction ");
            // The cast above throws InvalidCastException for any IOPCUAData that is not an
            // OPCUAData, so this check only catches null input.
            if (parsed == null)
                return false;

            // New ILAM LAList Content found
            LAMChangedEventArgs lamContentData = new LAMChangedEventArgs
            {
                Assets = parsed.Assets,
            };

            // Now raise the LAM changed for the data
            _logger.Log($"LMHServiceInterface: LAMChangedFunction OnLAMChanged ");
            // Subscribers receive only the asset list; other fields of the data are not forwarded.
            OnLAMChanged(lamContentData);
            return true;
        }

        /// <summary>
        /// Taking care of content changed for lam asset.
        /// </summary>
        /// <param name="e">The event argument which raises as time event fires.</param>
        public virtual void OnLAMChanged(LAMChangedEventArgs e)
        {
            // Try to call lam changed method
            _logger.Log("OnContentChanged ");
            // Without any subscriber the update is dropped and only an error is logged.
            if (LAMChanged != null)
            {
                // Invoke method
                LAMChanged(this, e);
                // This is logged after every handler has returned; an exception thrown by a
                // handler propagates to the caller instead.
                _logger.Log("LAMServiceProvider: LAMChanged was successfully! ");
            }
            else
            {
                // Logs information about that the method for on lam changed not was set.
                _logger.Log(LogType.Error, "LAMServiceProvider: LAMChanged is null! ");
            }

        }

        /// <summary>
        /// Gets the lam asset view.
        /// </summary>
        /// <param name="path">The html path to the lam view instance.</param>
        /// <returns>The html string view with the lam assets.</returns>
        private ILAM GetLAMAssetView(string path)
        {
            // This always returns null.
            return null;
        }
    }


}
