/*
 * Contract for the LAM service. LAMChangedFunction takes OPC UA data, and the LAMChanged event
 * hands subscribers lists of assets, parameters and process items. Init runs asynchronously and
 * yields a bool. The asset view, list and tree are settable properties.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using FAST.UI.LAM.Contracts;

using FAST.UI.Communication.OPCUA.Contracts;

namespace FAST.UI.Service.Provider.Contracts
{
    public interface ILAMServiceProvider
    {
        #region Methoden

        bool LAMChangedFunction(IOPCUAData data);

        #endregion

        #region Properties

        ILAM LAMAssetView { get; set; }

        ILAMAssetList LAMAssetList { get; set; }
        List<ILAMAssetTree> LAMAssetTree { get; set; }
        bool LAMServiceActive { get; set; }

        #endregion

        #region Methoden

        Task<bool> Init();
        #endregion

        #region Events
        event EventHandler<LAMChangedEventArgs> LAMChanged;

        #endregion
    }
}
