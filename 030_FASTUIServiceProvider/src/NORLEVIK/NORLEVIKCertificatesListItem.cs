using FAST.UI.Communication.OPCUA.Contracts;
using FAST.UI.Service.Provider.Contracts;
using Newtonsoft.Json;

namespace FAST.UI.Service.Provider.NORLEVIK
{
    /// <summary>
    /// Provides structure of certificates item
    /// </summary>
    public class NORLEVIKCertificatesListItem : ILCHCertificatesListItem
    {

        /// <summary>
        /// Gets or sets name.
        /// </summary>
        [JsonProperty("N")]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets NORLEVIK certificate instance.
        /// </summary>
        [JsonProperty("C")]
        public ICertificate Certificate { get; set; }
    }
}
