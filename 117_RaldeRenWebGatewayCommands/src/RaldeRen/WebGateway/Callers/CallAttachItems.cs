/*
 * Deserializes the message into QAttachItems; if the caller is authorized, it awaits the variable
 * handler's attach call, sends the returned RAttachItems under the request's RequestID, and then
 * registers change events for the returned attached items. An unauthorized request gets an
 * RAttachItems with Authorized false, and the variable handler is never called.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RaldeRen.WebGateway.Commands.Items;
using RaldeRen.WebGateway.Commands.Subclasses;
using RaldeRen.WebGateway.Handler;

namespace RaldeRen.WebGateway.Callers
{
  internal class CallAttachItems : CallerBase
  {
    private readonly VariableHandler variableHandler;

    public CallAttachItems(ICommandHandler commandHandler, VariableHandler variableHandler)
      : base(commandHandler)
    {
      this.variableHandler = variableHandler;
    }

    public override async Task ProcessAsync(string msg)
    {
      var qai = commandHandler.Serializer.Deserialize<QAttachItems>(msg);

      if (commandHandler.IsAuthorized<QAttachItems>())
      {
        Func<QAttachItems, Task<Tuple<RAttachItems, List<AttachedItem>>>> handlerfunc = variableHandler.AttachItemsAsync;
        // A null list or one with fewer than two entries stays on AttachItemsAsync; for example,
        // one entry uses AttachItemsAsync and three entries switch to AttachItemsAsync2.
        if (qai.Varlist != null && qai.Varlist.Count >= 2)
        {
          //Task-Affair to avoid deadlock in WinX when using HistoricalValues ArrayCount
          handlerfunc = variableHandler.AttachItemsAsync2;
        }
        var result = await handlerfunc(qai).ConfigureAwait(false);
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
