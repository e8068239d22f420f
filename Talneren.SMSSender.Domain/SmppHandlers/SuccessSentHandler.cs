/*
 * Reports a successful SMPP send to the callback service together with the provider's message id.
 */
using Talneren.SMSSender.Domain.Interfaces;
using Talneren.SMSSender.SmppSender.Connection;
using Talneren.SMSSender.SmppSender.Core.Handlers;
using System;

namespace Talneren.SMSSender.Domain.SmppHandlers
{
    public class SuccessSentHandler : ISuccessSentHandler
    {
        private readonly ISMSCallbackService _smsCallbackService;
        public SuccessSentHandler(ISMSCallbackService smsCallbackService)
        {
            _smsCallbackService = smsCallbackService;
        }

        public void Handle(SmppConnection connection, string messageId, string smsProviderMessageId)
        {
            // Unlike DeliveryHandler, a null or empty messageId is not mapped to null here. It
            // must parse as a Guid, or the constructor throws.
            _smsCallbackService.SetSmsSent(connection.ConnectionId, new Guid(messageId), smsProviderMessageId);
        }
    }
}
