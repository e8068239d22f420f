/*
 * Callback that receives a connection and the error describing a failed send.
 */
namespace Talneren.SmsSender.Core.Handlers
{
	public interface ISendingErrorHandler
	{
		void Handle(IProviderConnection connection, ISendingError error);
	}
}
