/*
 * Wraps a settable list of asset items for the LAM asset view.
 */
using System.Collections.Generic;

using FAST.UI.Communication.OPCUA.Contracts;

namespace FAST.UI.Service.Provider.Contracts
{
    public interface ILAMAssetList
    {
        List<ILAMAssetListItem> ListItems { get; set; }
    }
}
