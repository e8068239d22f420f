/*
 * Reports a failed SMPP send to the callback service as an error carrying the exception's message.
 */
using Talneren.SMSSender.Domain.Interfaces;
using Talneren.SMSSender.SmppSender.Connection;
using Talneren.SMSSender.SmppSender.Core.Handlers;
using Talneren.SMSSender.SmppSender.Interfaces;
using System;

namespace Talneren.SMSSender.Domain.SmppHandlers
{
    public class SendingErrorHandler : ISendingErrorHandler
    {
        private readonly ISMSCallbackService _smsCallbackService;
        public SendingErrorHandler(ISMSCallbackService smsCallbackService)
        {
            _smsCallbackService = smsCallbackService;
        }

        public void Handle(SmppConnection connection, ISendingError error, string messageId)
        {
            // messageId must be a Guid string. Null throws ArgumentNullException and other text
            // throws FormatException, both before anything is recorded.
            _smsCallbackService.SetSmsError(connection.ConnectionId, new Guid(messageId), error.Exception.Message);
        }
    }
}
