using FAST.UI.Communication.OPCUA.Contracts;
using FAST.UI.Service.Provider.Contracts;
using Newtonsoft.Json;

namespace FAST.UI.Service.Provider.LCS
{
    /// <summary>
    /// Provides structure of commissioning seqeuncer item
    /// </summary>
    public class LCSCommissioningSequencerListItem : ILCSCommissioningSequencerListItem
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
        /// Gets or sets LCS communication instance.
        /// </summary>
        [JsonProperty("C")]
        public ICommissioningSequencer CommissioningSequencer { get; set; }
    }
}
