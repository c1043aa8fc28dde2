/*
 * Error ID list variant that carries its list as XML, both as a raw XElement and as a
 * LanrovelXmlDocument.
 */
using static FAST.UI.LXD.Contracts.LXD;
using System.Globalization;
using System.Xml.Linq;

namespace FAST.UI.LXD.Contracts
{
  public class LXDErrorIDList : ILXDErrorIDList
  {
    #region properties

    public CultureInfo CultureInfo { get; set; }

    public string CommunicationPath { get; set; }

    public string LdpFile { get; set; }

    public string LxdFile { get; set; }

    public XElement XElementList { get; set; }

    /// <summary>
    /// Set independently of XElementList; assigning one does not update the other.
    /// </summary>
    public LanrovelXmlDocument LXDList { get; set; }

    #endregion properties
  }
}
