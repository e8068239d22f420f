using System;

namespace Talneren.SMSSender.SmppSender.Core
{
    /// <summary>
    /// Ошибка соединения с SMPP сервером.
    /// </summary>
    public class ConnectionException : Exception
    {
        /// <summary>
        /// Создание нового экземпляра <see cref="ConnectionException"/>.
        /// </summary>
        public ConnectionException() : base() { }

        /// <summary>
        /// Создание нового экземпляра <see cref="ConnectionException"/>.
        /// </summary>
        /// <param name="message">Сообщение ошибки.</param>
        public ConnectionException(string message) : base(message)
        {
        }
    }
}
