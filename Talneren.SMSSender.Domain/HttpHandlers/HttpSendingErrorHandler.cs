/*
 * Acts as the IHttpSendingErrorHandler callback, passing an HTTP sending failure on to
 * ISMSCallbackService.
 */
using Talneren.SMSSender.Domain.Interfaces;
using Talneren.SMSSender.HttpSender.Handlers;
using System;
using System.Threading.Tasks;

namespace Talneren.SMSSender.Domain.HttpHandlers
{
    public class HttpSendingErrorHandler : IHttpSendingErrorHandler
    {
        readonly ISMSCallbackService _smsCallbackService;
        public HttpSendingErrorHandler(ISMSCallbackService smsCallbackService)
        {
            _smsCallbackService = smsCallbackService;
        }
        public async Task Handle(string httpProviderName, Guid smsId, string errorMessage)
        {
            // The argument order differs between the two calls: the callback service takes the
            // message id first, then the provider name.
            await _smsCallbackService.HttpSetSmsError(smsId, httpProviderName, errorMessage);
        }
    }
}
