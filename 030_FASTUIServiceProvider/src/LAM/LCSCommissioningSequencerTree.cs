using FAST.UI.Communication.OPCUA.Contracts;
using FAST.UI.Service.Provider.Contracts;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace FAST.UI.Service.Provider.LAM
{
    /// <summary>
    /// Provides structure of commissioning sequencer item
    /// </summary>
    public class LCSCommissioningSequencerTree : ILCSCommissioningSequencerTree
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
        public List<ILCSCommissioningSequencerTree> Component { get; set; } = null;
    }
}
