using Microsoft.Extensions.DependencyInjection;

namespace Talneren.SMSSender.SmppSender.Interfaces
{
    /// <summary>
    /// Конфигурация SMPP клиентов.
    /// </summary>
    public interface ISmppClientBuilder
    {
        /// <summary>
        /// Коллекция сервисов <see cref="IServiceCollection"/>.
        /// </summary>
        IServiceCollection Services { get; }
    }
}
