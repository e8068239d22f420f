/*
 * Reports a message sent over HTTP by passing its message and bulk identifiers to
 * ISMSCallbackService.HttpSetSmsSent.
 */
using Talneren.SMSSender.Domain.Interfaces;
using Talneren.SMSSender.HttpSender.Handlers;
using System;
using System.Threading.Tasks;

namespace Talneren.SMSSender.Domain.HttpHandlers
{
    public class HttpSuccessSentHandler : IHttpSuccessSentHandler
    {
        readonly ISMSCallbackService _smsCallbackService;
        public HttpSuccessSentHandler(ISMSCallbackService smsCallbackService)
        {
            _smsCallbackService = smsCallbackService;
        }
        public async Task Handle(Guid smsId, Guid bulkId)
        {
            // Awaiting here puts any error from the callback service on the task this handler
            // returns.
            await _smsCallbackService.HttpSetSmsSent(smsId, bulkId);
        }
    }
}
