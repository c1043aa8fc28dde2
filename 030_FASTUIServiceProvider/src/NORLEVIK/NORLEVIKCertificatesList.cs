using FAST.UI.Communication.OPCUA.Contracts;
using FAST.UI.Service.Provider.Contracts;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace FAST.UI.Service.Provider.NORLEVIK
{
    /// <summary>
    /// Represents list of certificates
    /// </summary>
    public class NORLEVIKCertificatesList : ILCHCertificatesList
    {

        /// <summary>
        /// Gets or sets list items 
        /// </summary>
        [JsonProperty("Components")]
        public List<ILCHCertificatesListItem> ListItems { get; set; }
    }
}
