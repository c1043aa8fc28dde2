/*
 * Carries a success flag plus an array of variable error codes, each pairing a variable handle
 * with a code.
 */
using OrderAttribute = RaldeRen.NetCommands.OrderAttribute;

namespace RaldeRen.RemoteService
{
  public class RemAttachResult
  {
    [OrderAttribute(448)]
    public bool Succeeded { get; set; }

    [OrderAttribute(451)]
    public RemVariableErrorCode[] ErrorCodes { get; set; }
    }
}
