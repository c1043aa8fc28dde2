/*
 * Follows the same flow as the plain attach caller, but deserializes into QAttachItemsExtended and
 * always calls AttachItemsExtendedAsync; change events are registered only after the response has
 * been sent.
 */
using System.Threading.Tasks;
using RaldeRen.WebGateway.Commands.Items;
using RaldeRen.WebGateway.Handler;

namespace RaldeRen.WebGateway.Callers
{
  internal class CallAttachItemsExtended : CallerBase
  {
    private readonly VariableHandler variableHandler;

    public CallAttachItemsExtended(ICommandHandler commandHandler, VariableHandler variableHandler)
      : base(commandHandler)
    {
      this.variableHandler = variableHandler;
    }

    public override async Task ProcessAsync(string msg)
    {
      var qai = commandHandler.Serializer.Deserialize<QAttachItemsExtended>(msg);

      // The authorization check is keyed on the QAttachItems type, not on QAttachItemsExtended.
      if (commandHandler.IsAuthorized<QAttachItems>())
      {
        var result = await variableHandler.AttachItemsExtendedAsync(qai).ConfigureAwait(false);
        result.Item1.RequestID = qai.RequestID;
        commandHandler.SendCommand(result.Item1);
        variableHandler.RegisterChangeEvents(result.Item2);
      }
      else
      {
        var rai = new RAttachItems
        {
          RequestID = qai.RequestID,
          Authorized = false
        };
        commandHandler.SendCommand(rai);
      }
    }
  }
}
