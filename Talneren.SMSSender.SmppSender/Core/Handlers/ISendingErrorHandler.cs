using Talneren.SMSSender.SmppSender.Connection;
using Talneren.SMSSender.SmppSender.Interfaces;

namespace Talneren.SMSSender.SmppSender.Core.Handlers
{
    /// <summary>
    /// Обработчик ошибки отправки сообщения.
    /// </summary>
    public interface ISendingErrorHandler
    {
        /// <summary>
        /// Вызывается, когда необходимо обработать ошибку отправки сообщения.
        /// </summary>
        /// <param name="connection">Соединение, на котором прозошла ошибка отправки сообщения.</param>.
        /// <param name="error">Информация о возникшей ошибке.</param>.
        /// <param name="messageId">Идентификатор сообщения.</param>..
        void Handle(SmppConnection connection, ISendingError error, string messageId);
    }
}
