/*
 * Sends parameters addressed to a receiver type and exposes a MessageSent event.
 */
using System;

namespace RaldeRen.ProjectCompare.Services
{
	internal interface IMessageService : IService
	{
		event EventHandler<MessageSentEventArgs> MessageSent;

		void SendMessage(object sender, Type receiver, IParameters parameters);
	}
}
