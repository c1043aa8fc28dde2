using FAST.UI.Communication.OPCUA.Contracts;
using FAST.UI.Service.Provider.Contracts;
using Newtonsoft.Json;

namespace FAST.UI.Service.Provider.LAM
{
    /// <summary>
    /// Provides structure of asset item
    /// </summary>
    public class LAMAssetListItem : ILAMAssetListItem
    {

        /// <summary>
        /// Gets or sets name.
        /// </summary>
        [JsonProperty("N")]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets instance id.
        /// </summary>
        [JsonProperty("IID")]
        public string InstanceID { get; set; }

        /// <summary>
        /// Gets or sets asset instance.
        /// </summary>
        [JsonProperty("C")]
        public IAsset Asset { get; set; }
    }
}
