/*
 * Callback that receives a connection and the message it reports as read.
 */
using Talneren.SmsSender.Core.Message;

namespace Talneren.SmsSender.Core.Handlers
{
	public interface IReadHandler
	{
		void Handle(IProviderConnection connection, IMessage message);
	}
}
