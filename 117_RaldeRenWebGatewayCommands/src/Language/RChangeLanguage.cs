/*
 * Response with RequestID, Authorized, Success, Result, CultureDisplayName, LCID and Text; with no
 * constructor, Authorized and Success both start false.
 */
namespace RaldeRen.WebGateway.Commands.Language
{
  public class RChangeLanguage : IResponseCommand
  {
    public string RequestID { get; set; }

    public bool Authorized { get; set; }

    public bool Success { get; set; }

    public string Result { get; set; }

    public string CultureDisplayName { get; set; }

    /// <summary>
    /// LCID der neuen Skriptsprache
    /// </summary>
    public int LCID { get; set; }

    public string Text { get; set; }
  }
}
