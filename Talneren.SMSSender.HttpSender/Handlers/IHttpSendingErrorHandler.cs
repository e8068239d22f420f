/*
 * Reports a failed SMS send with its provider name and error text.
 */
using System;
using System.Threading.Tasks;

namespace Talneren.SMSSender.HttpSender.Handlers
{
    public interface IHttpSendingErrorHandler
    {
        Task Handle(string httpProviderName, Guid smsId, string errorMessage);
    }
}
