/*
 * Response whose constructor sets Authorized to true and creates an empty ProjectLanguages list.
 */
using System.Collections.Generic;
using RaldeRen.WebGateway.Commands.Subclasses;

namespace RaldeRen.WebGateway.Commands.Language
{
  /// <summary>
  /// Antwort auf QGetProjectLanguages
  /// </summary>
  public class RGetProjectLanguages : IResponseCommand
  {
    public string RequestID { get; set; }

    public bool Authorized { get; set; }

    /// <summary>
    /// The type is written as Subclasses.Language because inside this namespace the simple name
    /// Language resolves to the namespace RaldeRen.WebGateway.Commands.Language.
    /// </summary>
    public List<Subclasses.Language> ProjectLanguages { get; set; }

    public RGetProjectLanguages()
    {
      this.Authorized = true;
      this.ProjectLanguages = new List<Subclasses.Language>();
    }
  }
}
