/*
 * Error ID list variant whose list holds string table entries rather than device errors, plus the
 * culture and file locations from ILXDErrorIDList.
 */
using static FAST.UI.LXD.Contracts.LXD;
using System.Collections.Generic;
using System.Globalization;

namespace FAST.UI.LXD.Contracts
{
  public class LXDSpecificErrorIDList : ILXDErrorIDList
  {
    #region properties

    public List<LXDStringTableEntry> ErrorList { get; set; }

    public CultureInfo CultureInfo { get; set; }

    public string CommunicationPath { get; set; }

    public string LdpFile { get; set; }

    public string LxdFile { get; set; }

    #endregion properties
  }
}
