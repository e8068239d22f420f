/*
 * Sets up the receiving side of one queue on its own RabbitMQ channel. The constructor declares a
 * durable direct exchange and a durable queue. Subscribe binds the queue once per event name,
 * records that name's handler, and then starts a ConsumerWorker that reads with manual
 * acknowledgement. The handler dictionary is passed by reference to the worker, which looks up
 * each delivery's routing key in it. Dispose cancels the worker's consumer tags before closing the
 * channel.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Microsoft.Extensions.Logging;
using RabbitMQ.Client;
using Talneren.SMSSender.IntegrationEvents.Common;
using Talneren.SMSSender.IntegrationEvents.Common.Events;

namespace Talneren.SMSSender.RabbitMQ.Client.EventBusRabbitMq
{
    public class Consumer : IDisposable
    {
        /// <summary>
        /// Channel owned by this consumer, separate from the publisher's channel on the same
        /// connection; Dispose closes it.
        /// </summary>
        private readonly IModel _channel;
        private readonly string _exchangeName;
        private readonly string _queueName;
        /// <summary>
        /// Keyed by event name, which is also the binding's routing key, so a delivery's routing
        /// key finds its handler here.
        /// </summary>
        private readonly IDictionary<string, IHandler> _eventHandlers = new ConcurrentDictionary<string, IHandler>();
        private readonly ILogger _logger;
        /// <summary>
        /// Null until Subscribe runs; Dispose checks it to know whether there are consumer tags to
        /// cancel.
        /// </summary>
        private ConsumerWorker _consumerWorker;

        public Consumer(global::RabbitMQ.Client.IConnection connection, string exchangeName, string queueName, ILogger logger, bool strictConsumeOrder)
        {
            _channel = connection.CreateModel();
            _exchangeName = exchangeName;
            _queueName = queueName;
            _logger = logger;
            
            // Same arguments as the publisher's declaration (durable, not auto-deleted), so
            // whichever side declares first, the other's declaration matches.
            _channel.ExchangeDeclare(exchangeName, ExchangeType.Direct, true, false, null);
            // x-single-active-consumer takes strictConsumeOrder: when true the broker delivers to
            // only one attached consumer at a time, keeping queue order across several instances.
            _channel.QueueDeclare(
                queue: queueName,
                durable: true,
                exclusive: false,
                autoDelete: false,
                arguments: new Dictionary<string, object> {["x-single-active-consumer"] = strictConsumeOrder});
        }

        public void Subscribe(ISubscriptionConfig config)
        {
            foreach (var subscription in config.Subscriptions)
            {
                // IDictionary.Add throws on a name already present, so an event name subscribed
                // twice fails before its binding is made.
                _eventHandlers.Add(subscription.EventName, subscription.Handler);
                _channel.QueueBind(_queueName, _exchangeName, subscription.EventName, null);
            }

            Consume();
        }

        private void Consume()
        {
            // Prefetch of 10 per consumer (global false): the broker stops delivering once 10
            // messages await an ack or nack.
            _channel.BasicQos(0, 10, false);
            _consumerWorker = new ConsumerWorker(_channel, _eventHandlers, _queueName, _logger);
            // autoAck false, so each message stays unacknowledged until ConsumerWorker acks or
            // nacks it.
            _channel.BasicConsume(_queueName, false, _consumerWorker);
        }

        public void Dispose()
        {
            // Cancel and close only when the channel is still open and a worker exists; otherwise
            // it is only disposed.
            if ((_channel?.IsOpen ?? false) && _consumerWorker != null)
            {
                try
                {
                    foreach (var tag in _consumerWorker.ConsumerTags)
                    {
                        _channel.BasicCancel(tag);
                    }
                }
                finally
                {
                    // In finally so the channel is closed even when a cancel throws.
                    _channel.Close();
                }
            }

            _channel?.Dispose();
        }
    }
}
