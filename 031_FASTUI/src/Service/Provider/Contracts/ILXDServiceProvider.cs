/*
 * Contract for LXD data: an LXD object and a list of XElement entries, handled through InitLXDList
 * and ExtractLDPAndFillLXDList, which takes a zip file name and a target LXD.
 */
using System.Collections.Generic;
using System.Xml.Linq;

using FAST.UI.LXD.Contracts;

namespace FAST.UI.Service.Provider.Contracts
{
    public interface ILXDServiceProvider
    {
        FAST.UI.LXD.Contracts.LXD LXD { get; set; }

        List<XElement> XElementList { get; set; }

        void InitLXDList();

        void ExtractLDPAndFillLXDList(string zipFile, FAST.UI.LXD.Contracts.LXD lxdList);
    }
}
