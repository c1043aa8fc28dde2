/*
 * Event data for a LAM change, carrying lists of assets, parameters and process items; any list
 * the raiser leaves unset is null.
 */
using System.Collections.Generic;

using FAST.UI.Communication.OPCUA.Contracts;

namespace FAST.UI.Service.Provider.Contracts
{
    public class LAMChangedEventArgs : System.EventArgs
    {
        public List<IAsset> Assets { get; set; }
        public List<IParameter> Parameters { get; set; }
        public List<IProcessItem> ProcessItems { get; set; }
    }
}
