/*
 * Callback that receives a connection and a message that was sent successfully.
 */
using Talneren.SmsSender.Core.Message;

namespace Talneren.SmsSender.Core.Handlers
{
	public interface ISuccessSentHandler
	{
		void Handle(IProviderConnection connection, IMessage message);
	}
}
