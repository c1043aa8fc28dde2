using FAST.UI.Communication.OPCUA.Contracts;
using FAST.UI.Service.Provider.Contracts;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace FAST.UI.Service.Provider.LAM
{
    /// <summary>
    /// Represents list of assets
    /// </summary>
    public class LAMAssetList : ILAMAssetList
    {

        /// <summary>
        /// Gets or sets list items 
        /// </summary>
        [JsonProperty("Components")]
        public List<ILAMAssetListItem> ListItems { get; set; }
    }
}
