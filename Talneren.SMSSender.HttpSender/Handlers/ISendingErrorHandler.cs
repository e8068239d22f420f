/*
 * Declares a callback that takes a provider name, a message Guid and error text for a failed send.
 */
namespace Talneren.SMSSender.HttpSender.Handlers
{
    public interface ISendingErrorHandler
    {
        void Handle(string httpProviderName, System.Guid smsId, string errorMessage);
    }    
}
