/*
 * Answers a set-values request in the same way as the get-values caller. It deserializes a
 * QSetValues query and checks authorization for that type. When authorized, it hands the query to
 * the variable handler to apply the values; otherwise it builds an unauthorized reply. The reply
 * is stamped with the request's identifier and sent.
 */
namespace RaldeRen.WebGateway.Callers
{
    using System.Threading.Tasks;
    using RaldeRen.WebGateway.Commands.Items;
    using RaldeRen.WebGateway.Handler;

    internal class CallSetValues : CallerBase
    {
        private readonly VariableHandler variableHandler;
        /// <summary>
        /// Fixed at construction. It is forwarded to SetValuesAsync and chooses RSetRawValues over
        /// RSetValues when authorization fails.
        /// </summary>
        private readonly bool raw;

        /// <summary>
        /// Initializes a new instance of the <see cref="CallSetValues"/> class.
        /// </summary>
        /// <param name="commandHandler">The command handler.</param>
        /// <param name="raw">if set to <c>true</c> [raw].</param>
        public CallSetValues(ICommandHandler commandHandler, VariableHandler variableHandler, bool raw) :
            base(commandHandler)
        {
            this.variableHandler = variableHandler;
            this.raw = raw;
            
        }

        /// <summary>
        /// Defaults to non-raw mode.
        /// </summary>
        public CallSetValues(ICommandHandler commandHandler, VariableHandler variableHandler) :
           this(commandHandler, variableHandler, false)
        {
        }

        /// <summary>
        /// Processes the asynchronous.
        /// </summary>
        /// <param name="msg">The MSG.</param>
        public override async Task ProcessAsync(string msg)
        {
            var qsv = this.commandHandler.Serializer.Deserialize<QSetValues>(msg);

            RSetValues rsv;
            // Authorization is checked only after deserializing, because the refused branch still
            // needs qsv's RequestID for its reply.
            if (this.commandHandler.IsAuthorized<QSetValues>())
            {
                rsv = await this.variableHandler.SetValuesAsync(qsv, this.raw).ConfigureAwait(continueOnCapturedContext: false);
            }
            else
            {
                rsv = this.raw ? new RSetRawValues() : new RSetValues();
                rsv.Authorized = false;
            }
            // Copied in both branches, so a refused write still carries the identifier of the
            // request it answers.
            rsv.RequestID = qsv.RequestID;

            this.commandHandler.SendCommand(rsv);
        }
    }
}
