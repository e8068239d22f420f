using Talneren.SMSSender.SmppSender.Connection;

namespace Talneren.SMSSender.SmppSender.Core.Handlers
{
    /// <summary>
    /// Обработчик событий доставки сообщения.
    /// </summary>
    public interface IDeliveryHandler
    {
        /// <summary>
        /// Вызывается, когда необходимо обработать поступивший отчет о доставке сообщения.
        /// </summary>
        /// <param name="connection">Соединение, вернувшее статус доставки.</param>.
        /// <param name="messageId">Идентификатор сообщения.</param>..
        void Handle(SmppConnection connection, string messageId, string smsProviderMessageId);
    }
}
