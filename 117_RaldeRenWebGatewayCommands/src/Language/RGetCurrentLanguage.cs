namespace RaldeRen.WebGateway.Commands.Language
{
  /// <summary>
  /// Antwort auf QGetCurrentLanguage
  /// </summary>
  internal class RGetCurrentLanguage : IResponseCommand
  {
    public string RequestID { get; set; }

    public bool Authorized { get; set; }

    public string CultureDisplayName { get; set; }

    /// <summary>
    /// LCID der aktuellen Skriptsprache
    /// </summary>
    public int LCID { get; set; }

    public string Text { get; set; }

    /// <summary>
    /// Authorized starts true, so a denying handler must set it to false explicitly.
    /// </summary>
    public RGetCurrentLanguage()
    {
      this.Authorized = true;
    }
  }
}
