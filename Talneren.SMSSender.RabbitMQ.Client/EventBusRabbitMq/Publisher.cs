/*
 * Sends messages to the direct exchange on a channel of its own, using the event name as the
 * routing key. The typed overload stamps the event's From with the queue name and serializes it
 * with Newtonsoft.Json. The string overload encodes the text as UTF-8. Every path ends in
 * PublishBytes, which holds a lock so that only one thread publishes on the channel at a time.
 * Every message carries the same persistent properties.
 */
using System;
using System.Text;
using Newtonsoft.Json;
using RabbitMQ.Client;
using Talneren.SMSSender.IntegrationEvents.Common.Events;

namespace Talneren.SMSSender.RabbitMQ.Client.EventBusRabbitMq
{
    internal class Publisher : IDisposable
    {
        private readonly string _exchangeName;
        private readonly string _queueName;
        private readonly IModel _channel;
        /// <summary>
        /// Created once and reused for every publish; DeliveryMode 2 asks the broker to store the
        /// message on disk, which survives a restart only in a durable queue.
        /// </summary>
        private readonly IBasicProperties _properties;
        private readonly object _lock = new object();

        public Publisher(IConnection connection, string exchangeName, string queueName)
        {
            _exchangeName = exchangeName;
            // Used only as the sender name written into From; this class neither declares nor
            // binds the queue.
            _queueName = queueName;
            
            _channel = connection.CreateModel();
            
            _channel.ExchangeDeclare(exchangeName, ExchangeType.Direct, true, false, null);
            _properties = _channel.CreateBasicProperties();
            _properties.DeliveryMode = 2; // persisted
        }

        public void Publish<T>(string eventName, T @event)
            where T : IntegrationEvent
        {
            // Changes the caller's event object before serializing it.
            @event.From = _queueName;
            
            var eventJson = JsonConvert.SerializeObject(@event);
            Publish(eventName, eventJson);
        }

        public void Publish(string eventName, string message)
        {
            var messageBytes = Encoding.UTF8.GetBytes(message);
            PublishBytes(eventName, messageBytes);
        }

        public void Publish(string eventName, byte[] message)
        {
            PublishBytes(eventName, message);
        }

        private void PublishBytes(string eventName, byte[] body)
        {
            lock (_lock)
            {
                // mandatory true asks the broker to return a message that matches no binding
                // instead of dropping it.
                _channel.BasicPublish(_exchangeName, eventName, true, _properties, body);
            }
        }

        public void Dispose()
        {
            if (_channel?.IsOpen ?? false)
            {
                _channel.Close();
            }

            _channel?.Dispose();
        }
    }
}
