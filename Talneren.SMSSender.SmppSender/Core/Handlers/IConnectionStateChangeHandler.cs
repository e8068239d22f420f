using Talneren.SMSSender.SmppSender.Connection;
using Talneren.SMSSender.SmppSender.Core;

namespace Talneren.SMSSender.SmppSender.Core.Handlers
{
    /// <summary>
    /// Обработчик смены состояния соединения.
    /// </summary>
    public interface IConnectionStateChangeHandler
    {
        /// <summary>
        /// Вызывается, когда необходимо обработать смену состояния соединения.
        /// </summary>
        /// <param name="connection">Соединение, для которого поменяно состоаяние.</param>.
        /// <param name="state">Актуальное состояние подключения.</param>.
        void Handle(SmppConnection connection, ConnectionState state);
    }
}
