/*
 * Pairs a name and an instance id string with the asset they describe.
 */
using System;

using FAST.UI.Communication.OPCUA.Contracts;

namespace FAST.UI.Service.Provider.Contracts
{
    public interface ILAMAssetListItem
    {
        String Name { get; set; }
        String InstanceID { get; set; }
        IAsset Asset { get; set; }
    }
}
