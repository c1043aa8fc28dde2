/*
 * Base for handlers that share the MessageHandler passed at construction.
 */
namespace RaldeRen.WebGateway.Handler
{
	abstract class HandlerBase
	{
		protected readonly MessageHandler messageHandler;

		protected HandlerBase( MessageHandler messageHandler )
		{
			this.messageHandler = messageHandler;
		}
	}
}
