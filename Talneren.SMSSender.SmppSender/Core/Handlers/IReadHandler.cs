using Talneren.SMSSender.SmppSender.Connection;

namespace Talneren.SMSSender.SmppSender.Core.Handlers
{
    /// <summary>
    /// Обработчик событий прочитывания сообщения.
    /// </summary>
    public interface IReadHandler
    {
        /// <summary>
        /// Вызывается, когда необходимо обработать поступивший отчет о прочтении сообщения.
        /// </summary>
        /// <param name="connection">Соединение, вернувшее статус прочтения.</param>.
        /// <param name="messageId">Идентификатор сообщения.</param>..
        void Handle(SmppConnection connection, string messageId, string smsProviderMessageId);
    }
}
