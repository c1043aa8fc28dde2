/*
 * Read-only texts of an entry for one language, identified by its Lcid.
 */
using System.Xml.Serialization;

namespace RaldeRen.RemoteService
{
  public interface ILocalizedEntryTexts
  {
    int Lcid { get; }
    string LocalizedText { get; }
    string LocalizedName { get; }
    string LocalizedParentName { get; }
  }
}
