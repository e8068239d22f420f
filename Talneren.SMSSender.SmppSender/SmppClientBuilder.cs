using Microsoft.Extensions.DependencyInjection;

using Talneren.SMSSender.SmppSender.Interfaces;

using System;

namespace Talneren.SMSSender.SmppSender
{
    /// <inheritdoc cref="ISmppClientBuilder"/>
    public class SmppClientBuilder : ISmppClientBuilder
    {
        /// <summary>
        /// Создание нового экземпляра <see cref="SmppClientBuilder"/>.
        /// </summary>
        /// <param name="services">Коллекция <see cref="IServiceCollection"/>.</param>
        /// <exception cref="ArgumentNullException"></exception>
        public SmppClientBuilder(IServiceCollection services)
        {
            // A null collection fails here, at construction, rather than on the first registration
            // through Services.
            Services = services ?? throw new ArgumentNullException(nameof(services));
        }

        /// <inheritdoc cref="ISmppClientBuilder.Services"/>
        public IServiceCollection Services { get; }
    }
}
