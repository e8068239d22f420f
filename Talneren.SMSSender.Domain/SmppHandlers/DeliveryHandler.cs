/*
 * Passes SMPP delivery receipts to the callback service, tagged with the connection's id.
 */
using Talneren.SMSSender.Domain.Interfaces;
using Talneren.SMSSender.SmppSender.Connection;
using Talneren.SMSSender.SmppSender.Core.Handlers;
using System;

namespace Talneren.SMSSender.Domain.SmppHandlers
{
    public class DeliveryHandler : IDeliveryHandler
    {
        private readonly ISMSCallbackService _smsCallbackService;

        public DeliveryHandler(ISMSCallbackService smsCallbackService)
        {
            _smsCallbackService = smsCallbackService;
        }

        public void Handle(SmppConnection connection, string messageId, string smsProviderMessageId)
        {
            // A null or empty messageId becomes a null Guid, leaving only the provider's id to
            // match. Any other value must parse as a Guid or this throws FormatException.
            _smsCallbackService.SetSmsDelivered(connection.ConnectionId, !String.IsNullOrEmpty(messageId) ? new Guid(messageId) : null, smsProviderMessageId);
        }
    }
}
