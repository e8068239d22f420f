/*
 * Wraps one RabbitMQ connection together with a Publisher and a Consumer built on it, and exposes
 * them as an event bus. The constructor connects at once and retries when the broker is
 * unreachable, so an instance is usable only after construction succeeds. Subscribe and Publish
 * forward to the consumer and publisher. Reconnect tears everything down and connects again with
 * new options, without retrying. DisposeAll releases the consumer, then the publisher, then the
 * connection their channels depend on.
 */
using System;
using System.IO;
using System.Threading;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using RabbitMQ.Client;
using RabbitMQ.Client.Exceptions;
using Talneren.SMSSender.IntegrationEvents.Common;
using Talneren.SMSSender.IntegrationEvents.Common.Events;

namespace Talneren.SMSSender.RabbitMQ.Client.EventBusRabbitMq
{
    public class EventBusRabbitMq : IEventBus, Talneren.SMSSender.IntegrationEvents.Common.IConnection, IDisposable
    {
        private readonly ILogger<EventBusRabbitMq> _logger;
        private RabbitMqOptions _options;
        private Publisher _publisher;
        private global::RabbitMQ.Client.IConnection _connection;
        private Consumer _consumer;
        /// <summary>
        /// False before the first connection, after DisposeAll, or once the connection has closed.
        /// </summary>
        public bool IsConnected => _connection != null && _connection.IsOpen;

        public EventBusRabbitMq(RabbitMqOptions options, ILogger<EventBusRabbitMq> logger = null)
        {
            // Falls back to NullLogger, so later logging calls need no null check.
            _logger = logger ?? new NullLogger<EventBusRabbitMq>();
            _options = options;
            TryConnect(_options, true);
        }

        private ConnectionFactory CreateConnectionFactory(RabbitMqOptions options)
        {
            // A null or empty VirtualHost becomes the default vhost "/".
            var actualVirtualHost = string.IsNullOrEmpty(options.VirtualHost) ? "/" : options.VirtualHost;
            // Port 0 (unset) becomes -1, which the RabbitMQ client takes as its default port; an
            // 8-second heartbeat lets a dead link be detected.
            var connectionFactory = new ConnectionFactory
            {
                HostName = options.HostName,
                VirtualHost = actualVirtualHost,
                Port = options.Port != default ? options.Port : -1,
                RequestedHeartbeat = TimeSpan.FromSeconds(8),
            };

            // UserName and Password are set only when given; otherwise the factory keeps its own
            // defaults.
            if (!string.IsNullOrEmpty(options.UserName))
            {
                connectionFactory.UserName = options.UserName;
            }

            if (!string.IsNullOrEmpty(options.Password))
            {
                connectionFactory.Password = options.Password;
            }

            return connectionFactory;
        }

        /// <summary>
        /// Makes up to RetryCount + 1 attempts (6 with the default 5), sleeping 2 seconds after
        /// each unreachable-broker failure. With isRetry false, the first such failure is rethrown.
        /// Any other exception disposes what was built and rethrows at once.
        /// </summary>
        private void TryConnect(RabbitMqOptions options, bool isRetry)
        {
            var connectionFactory = CreateConnectionFactory(options);

            for (int i = 0; i <= _options.RetryCount; i++)
            {
                try
                {
                    _connection = connectionFactory.CreateConnection();
                    
                    _publisher = new Publisher(_connection, _options.ExchangeName, _options.QueueName);
                    // If the consumer fails to set up, the connection and publisher just created
                    // are disposed below before the exception propagates.
                    _consumer = new Consumer(_connection, _options.ExchangeName, _options.QueueName, _logger, _options.StrictConsumeOrder);
                    return;
                }
                catch (BrokerUnreachableException e)
                {
                    // Last attempt or retries disabled: log and rethrow the original exception.
                    if (i == _options.RetryCount || !isRetry)
                    {
                        _logger.LogCritical(e, "RabbitMQ connections could not be created and opened");
                        throw;
                    }

                    _logger.LogWarning(e, "Connect to RabbitMQ fails. Retry " + i);
                    Thread.Sleep(2000);
                }
                catch (Exception e)
                {
                    _logger.LogCritical(e, "Unknown error");
                    DisposeAll();
                    throw;
                }
            }
        }

        public void Reconnect(RabbitMqOptions options)
        {
            // Everything is released before the options change, so a failed reconnect leaves the
            // bus with no connection and IsConnected false.
            DisposeAll();
            _options = options;
            TryConnect(_options, false);
        }

        public void Subscribe(ISubscriptionConfig subscriptions)
        {
            // Uses the consumer from the latest successful connect; DisposeAll sets it to null.
            _consumer.Subscribe(subscriptions);
        }

        /// <summary>
        /// All three Publish overloads go through the single publisher channel of the current
        /// connection.
        /// </summary>
        public void Publish<T>(string eventName, T @event) where T : IntegrationEvent
        {
            _publisher.Publish(eventName, @event);
        }

        public void Publish(string eventName, string @event)
        {
            _publisher.Publish(eventName, @event);
        }

        public void Publish(string eventName, byte[] @event)
        {
            _publisher.Publish(eventName, @event);
        }

        private void DisposeAll()
        {
            if (_consumer != null)
            {
                _consumer.Dispose();
                _consumer = null;
            }

            if (_publisher != null)
            {
                _publisher.Dispose();
                _publisher = null;
            }

            if (_connection != null)
            {
                // Only an open connection is closed; Dispose follows either way.
                if (_connection.IsOpen)
                {
                    _connection.Close();
                }

                // An EndOfStreamException from Dispose is swallowed so that _connection is still
                // cleared and DisposeAll completes.
                try
                {
                    _connection.Dispose();
                }
                catch (EndOfStreamException)
                {
                    // ignore
                }

                _connection = null;
            }
        }

        public void Dispose()
        {
            DisposeAll();
        }
    }
}
