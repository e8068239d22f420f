/*
 * Rejects SMPP read notifications: Handle always throws NotSupportedException, so a read callback
 * from a connection records nothing here and gets that exception.
 */
using Talneren.SMSSender.Domain.Interfaces;
using Talneren.SMSSender.SmppSender.Connection;
using Talneren.SMSSender.SmppSender.Core.Handlers;
using System;

namespace Talneren.SMSSender.Domain.SmppHandlers
{
    public class ReadHandler : IReadHandler
    {
        private readonly ISMSCallbackService _smsCallbackService;

        public ReadHandler(ISMSCallbackService smsCallbackService)
        {
            _smsCallbackService = smsCallbackService;
        }
        public void Handle(SmppConnection connection, string messageId, string smsProviderMessageId)
        {
            throw new NotSupportedException();
        }
    }
}
