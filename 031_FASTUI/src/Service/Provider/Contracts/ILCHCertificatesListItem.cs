/*
 * Pairs a name with the certificate object it refers to.
 */
using System;

using FAST.UI.Communication.OPCUA.Contracts;

namespace FAST.UI.Service.Provider.Contracts
{
    public interface ILCHCertificatesListItem
    {
        String Name { get; set; }

        ICertificate Certificate { get; set; }
    }
}
