namespace Talneren.SMSSender.SmppSender.Core
{
    /// <summary>
    /// Состояние подключения к SMPP серверу.
    /// </summary>
    public enum ConnectionState
    {
        /// <summary>
        /// Подключен.
        /// </summary>
        Connected = 1,

        /// <summary>
        /// Подключение.
        /// </summary>
        Connecting = 2,

        /// <summary>
        /// Отключен.
        /// </summary>
        Closed = 3
    }
}
