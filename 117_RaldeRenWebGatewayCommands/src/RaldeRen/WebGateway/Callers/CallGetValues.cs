/*
 * Answers a get-values request. It deserializes the message into a QGetValues query and checks
 * whether that query type is authorized. If it is, the variable handler produces the reply; if
 * not, an empty reply is marked unauthorized. Either way the reply is sent back through the same
 * command handler.
 */
namespace RaldeRen.WebGateway.Callers
{
    using System.Threading.Tasks;
    using RaldeRen.WebGateway.Commands.Items;
    using RaldeRen.WebGateway.Handler;

    internal class CallGetValues : CallerBase
    {
        private readonly VariableHandler variableHandler;
        /// <summary>
        /// Fixed at construction. It is passed to the variable handler and also picks the reply
        /// type for refused requests.
        /// </summary>
        private readonly bool raw;

        /// <summary>
        /// Initializes a new instance of the <see cref="CallGetValues"/> class.
        /// </summary>
        /// <param name="commandHandler">The command handler.</param>
        /// <param name="raw">if set to <c>true</c> [raw].</param>
        public CallGetValues(ICommandHandler commandHandler, VariableHandler variableHandler, bool raw):
            base (commandHandler)
        {
            this.variableHandler = variableHandler;
            this.raw = raw;
        }

        /// <summary>
        /// Defaults to non-raw mode.
        /// </summary>
        public CallGetValues(ICommandHandler commandHandler, VariableHandler variableHandler) :
          this(commandHandler, variableHandler, false)
        {
        }

        /// <summary>
        /// Processes the asynchronous.
        /// </summary>
        /// <param name="msg">The MSG.</param>
        public override async Task ProcessAsync(string msg)
        {
            var qgv = this.commandHandler.Serializer.Deserialize<QGetValues>(msg);

            RGetValues rgv;
            if (this.commandHandler.IsAuthorized<QGetValues>())
            {
                rgv = await this.variableHandler.GetValuesAsync(qgv, this.raw).ConfigureAwait(continueOnCapturedContext: false);
            }
            else
            {
                // RGetRawValues is assigned to an RGetValues variable, so it derives from it; the
                // raw flag keeps the refused reply's type matched to the mode.
                rgv = this.raw ? new RGetRawValues() : new RGetValues();
                rgv.Authorized = false;
            }
            // Set after both branches, so every reply, including an unauthorized one, echoes the
            // request's identifier.
            rgv.RequestID = qgv.RequestID;

            this.commandHandler.SendCommand(rgv);
        }
    }
}
