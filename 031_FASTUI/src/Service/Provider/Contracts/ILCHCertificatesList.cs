/*
 * Wraps a settable list of certificate entries for the NORLEVIK view.
 */
using System.Collections.Generic;

namespace FAST.UI.Service.Provider.Contracts
{
    public interface ILCHCertificatesList
    {
        List<ILCHCertificatesListItem> ListItems { get; set; }
    }
}
