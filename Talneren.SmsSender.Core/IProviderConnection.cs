/*
 * Contract for a disposable link to an SMS provider that can be opened, send messages, cancel a
 * sending session and expose its ConnectionState. Outcomes are not returned by SendMessage.
 * Instead they reach one handler per event kind, and each kind has its own setter: state change,
 * delivery, read, sending error and success.
 */
using Talneren.SmsSender.Core.Handlers;
using Talneren.SmsSender.Core.Message;
using System;
using System.Data;

namespace Talneren.SmsSender.Core
{
    public interface IProviderConnection : IDisposable
    {
        void Open();

        void SendMessage(IMessage message);

        void CancelSendingSession(ISession session);

        ConnectionState State { get; }

        void SetConnectionStateChangeHandler(IConnectionStateChangeHandler handler);

        void SetDeliveryNotificationHandler(IDeliveryHandler handler);

        void SetReadNotificationHandler(IReadHandler handler);

        void SetSendingErrorHandler(ISendingErrorHandler handler);

        void SetSuccessSentHandler(ISuccessSentHandler handler);
    }
}
