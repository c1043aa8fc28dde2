using FAST.UI.Communication.OPCUA.Contracts;
using FAST.UI.Service.Provider.Contracts;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace FAST.UI.Service.Provider.LAM
{
    /// <summary>
    /// Provides structure of asset item
    /// </summary>
    public class LAMAssetTree : ILAMAssetTree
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
        /// Gets or sets child components.
        /// </summary>
        [JsonProperty("C")]
        public List<ILAMAssetTree> Component { get; set; } = null;
    }
}
