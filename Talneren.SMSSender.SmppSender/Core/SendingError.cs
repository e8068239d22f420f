using JamaaTech.Smpp.Net.Client;

using Talneren.SMSSender.SmppSender.Connection;
using Talneren.SMSSender.SmppSender.Interfaces;

using System;

namespace Talneren.SMSSender.SmppSender.Core
{
    /// <inheritdoc cref="ISendingError"/>
    public class SendingError : ISendingError
    {
        /// <inheritdoc cref="ISendingError.Exception"/>
        public Exception Exception { get; }

        /// <inheritdoc cref="ISendingError.Message"/>
        public TextMessage Message { get; }

        /// <summary>
        /// Создание нового экземпляра <see cref="SendingError"/>.
        /// </summary>
        /// <param name="exception">Исключение, возникшее при отправке сообщения.</param>.
        /// <param name="message">Сообщение, оторое пыталось быть отправлено</param>
        public SendingError(Exception exception, TextMessage message)
        {
            // Message may be null. When SendMessage refuses to queue because the client is not
            // connected, only the message id passed to the handler identifies the failed send.
            Exception = exception;
            Message = message;
        }
    }
}
