/*
 * Plain XML-serializable record of one slave device's communication path and its LdpFile and
 * LxdFile strings. The properties pass values straight to their backing fields without checks, so
 * null is accepted.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace FAST.UI.LXD.Contracts
{
  [Serializable()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  [XmlType(AnonymousType = true)]
  public class SlaveMappingSlaveDevice
  {
    #region Properties

    private string communicationPathField;
    private string ldpFileField;
    private string lxdFileField;

    public string CommunicationPath
    {
      get => communicationPathField;
      set => communicationPathField = value;
    }

    public string LdpFile
    {
      get => ldpFileField;
      set => ldpFileField = value;
    }

    public string LxdFile
    {
      get => lxdFileField;
      set => lxdFileField = value;
    }

    #endregion Properties
  }
}
