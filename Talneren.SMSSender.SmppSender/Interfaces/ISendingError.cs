using JamaaTech.Smpp.Net.Client;

using Talneren.SMSSender.SmppSender.Connection;

using System;

namespace Talneren.SMSSender.SmppSender.Interfaces
{
    /// <summary>
    /// Ошибка, возникшая при отправке сообщения.
    /// </summary>
    public interface ISendingError
    {
        /// <summary>
        /// Исключение, возникшее при отправке сообщения.
        /// </summary>
        Exception Exception { get; }

        /// <summary>
        /// Сообщение, котоаря винкла ошибка
        /// </summary>
        TextMessage Message { get; }
    }
}
