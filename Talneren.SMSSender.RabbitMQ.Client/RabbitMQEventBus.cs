/*
 * Registers the RabbitMQ buses with dependency injection. AddRabbitMqEventBus reads the host,
 * credentials, virtual host and queue names from configuration, then builds the SMS bus, which
 * connects immediately, and registers it as the IEventBus singleton. A RabbitMQEventBuses
 * singleton, built on first resolve, holds that bus plus one bus per status-change queue, all on
 * the same exchange. RabbitMQEventBuses looks buses up by name and disposes all of them together.
 */
using System;
using System.Collections.Generic;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Talneren.SMSSender.IntegrationEvents;
using Talneren.SMSSender.IntegrationEvents.Common.Events;
using Talneren.SMSSender.RabbitMQ.Client.EventBusRabbitMq;

namespace Talneren.SMSSender.RabbitMQ.Client
{
    public class RabbitMQEventBuses : IDisposable
    {
        /// <summary>
        /// Maps a name to a bus; AddEventBus overwrites an existing name.
        /// </summary>
        private Dictionary<string, IEventBus> _eventBuses;

        public RabbitMQEventBuses(Dictionary<string, IEventBus> eventBuses = null)
        {
            _eventBuses = eventBuses ?? new Dictionary<string, IEventBus>();
        }

        public IEventBus GetEventBus(string name)
        {
            // Indexer lookup: an unknown name throws KeyNotFoundException.
            return _eventBuses[name];
        }

        public void AddEventBus(string name, IEventBus eventBus)
        {
            // Assigning through the indexer replaces any bus already stored under that name
            // without disposing it.
            _eventBuses[name] = eventBus;
        }

        public void Dispose()
        {
            // Each bus is cast to IDisposable, which EventBusRabbitMq implements; a bus that does
            // not implement it makes the cast throw.
            foreach (var eventBus in _eventBuses.Values)
            {
                ((IDisposable) eventBus).Dispose();
            }

            // Cleared so a second Dispose call finds nothing to dispose.
            _eventBuses.Clear();
        }
    }

    public static class RabbitMqServiceCollectionExtensions
    {
        public static IServiceCollection AddRabbitMqEventBus(this IServiceCollection services,
            IConfiguration configuration)
        {
            // Port and RetryCount are left unset, so the defaults apply: the client's default port
            // and six connection attempts.
            var rmqOptions = new RabbitMqOptions
            {
                HostName = configuration["RMQ_HOST"],
                UserName = configuration["RMQ_USER"],
                Password = configuration["RMQ_PASSWORD"],
                QueueName = configuration["RMQ_QUEUE_SMS"],
                VirtualHost = configuration["RMQ_VIRTUAL_HOST"],
                ExchangeName = "talneren.smssender"
            };

            var smsBus = new EventBusRabbitMq.EventBusRabbitMq(rmqOptions);
            // The same instance is also stored as "Sms" below, so it is shared by both
            // registrations; registered as an instance, it is disposed by the holder alone.
            services.AddSingleton<IEventBus>(smsBus);

            services.AddSingleton(sp =>
            {
                // Each status-change bus opens its own connection when this factory runs; it
                // differs from the SMS bus only in its queue name.
                var eventBuses = new Dictionary<string, IEventBus>
                {
                    {"Sms", smsBus},
                    {
                        "SmsStatusChanged", new EventBusRabbitMq.EventBusRabbitMq(new RabbitMqOptions
                        {
                            HostName = configuration["RMQ_HOST"],
                            UserName = configuration["RMQ_USER"],
                            Password = configuration["RMQ_PASSWORD"],
                            QueueName = configuration["RMQ_QUEUE_SMS_STATUS_CHANGED"],
                            VirtualHost = configuration["RMQ_VIRTUAL_HOST"],
                            ExchangeName = "talneren.smssender"
                        })
                    },
                    {
                        "ProviderStatusChanged", new EventBusRabbitMq.EventBusRabbitMq(new RabbitMqOptions
                        {
                            HostName = configuration["RMQ_HOST"],
                            UserName = configuration["RMQ_USER"],
                            Password = configuration["RMQ_PASSWORD"],
                            QueueName = configuration["RMQ_QUEUE_PROVIDER_STATUS_CHANGE"],
                            VirtualHost = configuration["RMQ_VIRTUAL_HOST"],
                            ExchangeName = "talneren.smssender"
                        })
                    }
                };

                return new RabbitMQEventBuses(eventBuses);
            });

            return services;
        }

        public static IServiceCollection AddEventBus(this IServiceCollection services, IConfiguration configuration,
            System.Reflection.Assembly assembly)
        {
            services.AddEventHandlers(assembly);
            services.AddRabbitMqEventBus(configuration);

            return services;
        }
    }
}
