/*
 * Declares a callback that takes a provider name and a message Guid once a send succeeds.
 */
namespace Talneren.SMSSender.HttpSender.Handlers
{
    public interface ISuccessSentHandler
    {
        void Handle(string httpProviderName, System.Guid smsId);
    }    
}
