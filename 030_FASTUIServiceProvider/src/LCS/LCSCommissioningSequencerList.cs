using FAST.UI.Communication.OPCUA.Contracts;
using FAST.UI.Service.Provider.Contracts;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace FAST.UI.Service.Provider.LCS
{
    /// <summary>
    /// Represents list of commispioning sequencers
    /// </summary>
    public class LCSCommissioningSequencerList : ILCSCommissioningSequencerList
    {

        /// <summary>
        /// Gets or sets list items 
        /// </summary>
        [JsonProperty("Components")]
        public List<ILCSCommissioningSequencerListItem> ListItems { get; set; }
    }
}
