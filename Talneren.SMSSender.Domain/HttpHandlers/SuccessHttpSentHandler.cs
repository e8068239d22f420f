/*
 * Records a successful HTTP send by forwarding the provider name and SMS id to the injected
 * callback service, which marks that SMS as sent.
 */
using System;
using Talneren.SMSSender.Domain.Interfaces;
using Talneren.SMSSender.HttpSender.Handlers;

namespace Talneren.SMSSender.Domain.HttpHandlers
{
    public class SuccessHttpSentHandler : ISuccessSentHandler
    {
        private readonly ISMSCallbackService _smsCallbackService;

        public SuccessHttpSentHandler(ISMSCallbackService smsCallbackService)
        {
            _smsCallbackService = smsCallbackService;
        }
        
        public void Handle(string httpProviderName, Guid smsId)
        {
            // The callback takes the id first and the provider name second, the reverse of
            // Handle's parameter order.
            _smsCallbackService.HttpSetSmsSent(smsId, httpProviderName);
        }
    }
}
