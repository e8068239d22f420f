using Microsoft.Extensions.DependencyInjection;

using Talneren.SMSSender.SmppSender.Bulk;
using Talneren.SMSSender.SmppSender.Connection;
using Talneren.SMSSender.SmppSender.Interfaces;


namespace Talneren.SMSSender.SmppSender
{
    /// <summary>
    /// Методы расширения для регистрации SMPP клиентов на основе <see cref="SmppClient"/>.
    /// </summary>
    public static class ServiceCollectionExtensions
    {
        /// <summary>
        /// Регистрация стандартных сервисов для работы SMPP клиента, но без регистрации самого клиента.
        /// </summary>
        /// <param name="services">Коллекция <see cref="IServiceCollection"/></param>.
        /// <returns></returns>.
        public static ISmppClientBuilder AddSmppClientBuilder(this IServiceCollection services)
        {
            // Nothing is registered here; the builder only wraps the collection so callers can add
            // their own services through Services.
            return new SmppClientBuilder(services);
        }

        /// <summary>
        /// Регистрация SMPP клиента с расходуемым временем жизни.
        /// </summary>
        /// <param name="services">Коллекция <see cref="IServiceCollection"/></param>.
        /// <returns></returns>.
        public static ISmppClientBuilder AddSmppClient(this IServiceCollection services)
        {
            var builder = services.AddSmppClientBuilder();

            // Both are singletons, so every resolver gets the same connection table and the same
            // set of paused bulk ids.
            builder.Services.AddSingleton<ActiveSmppConnections>();
            builder.Services.AddSingleton<SmsBulkStopper>();

            return builder;
        }
    }
}
