/*
 * Error ID list variant whose list holds device errors, alongside the culture and file locations
 * that ILXDErrorIDList requires.
 */
using static FAST.UI.LXD.Contracts.LXD;
using System.Collections.Generic;
using System.Globalization;

namespace FAST.UI.LXD.Contracts
{
  public class LXDDefaultErrorIDList : ILXDErrorIDList
  {
    #region properties

    public List<LXDDeviceError> ErrorList { get; set; }

    public CultureInfo CultureInfo { get; set; }

    public string CommunicationPath { get; set; }

    public string LdpFile { get; set; }

    public string LxdFile { get; set; }

    #endregion properties
  }
}
