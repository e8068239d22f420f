/*
 * Callback that receives a connection and the message it reports as delivered.
 */
using Talneren.SmsSender.Core.Message;

namespace Talneren.SmsSender.Core.Handlers
{
	public interface IDeliveryHandler
	{
		void Handle(IProviderConnection connection, IMessage message);
	}
}
