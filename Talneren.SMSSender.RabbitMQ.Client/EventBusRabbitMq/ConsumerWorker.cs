/*
 * Turns each RabbitMQ delivery into a typed event and passes it to the handler registered for its
 * routing key. HandleBasicDeliver acts only while the consumer is running, hands the body to
 * ProcessEvent, then acks. If anything in that path throws, the message is nacked with requeue so
 * the broker delivers it again. Deserialization uses Newtonsoft.Json with the handler's EventType,
 * reading the body as UTF-8 text.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.Json;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using RabbitMQ.Client;
using RabbitMQ.Client.Events;
using Talneren.SMSSender.IntegrationEvents.Common.Events;
using Talneren.SMSSender.RabbitMQ.Client.JsonConversion;

namespace Talneren.SMSSender.RabbitMQ.Client.EventBusRabbitMq
{
    internal class ConsumerWorker : DefaultBasicConsumer
    {
        /// <summary>
        /// The same dictionary instance the Consumer fills, read here by routing key.
        /// </summary>
        private readonly IDictionary<string, IHandler> _eventHandlers;
        private readonly ILogger _logger;
        private readonly string _queueName;

        public ConsumerWorker(IModel model, IDictionary<string, IHandler> eventHandlers, string queueName, ILogger logger) : base(model)
        {
            _eventHandlers = eventHandlers;
            _logger = logger;
            _queueName = queueName;
        }

        public override void HandleBasicDeliver(string consumerTag, ulong deliveryTag, bool redelivered, string exchange, string routingKey,
            IBasicProperties properties, ReadOnlyMemory<byte> body)
        {
            // IsRunning comes from DefaultBasicConsumer; a delivery arriving while it is false is
            // neither acked nor nacked here.
            if (IsRunning)
            {
                try
                {
                    ProcessEvent(routingKey, body.Span);
                    // Ack only after the handler returns, so a failure before this point leaves
                    // the message unacknowledged or nacked rather than lost.
                    Model.BasicAck(deliveryTag, false);
                }
                catch (Exception)
                {
                    // multiple false acts on this delivery alone; requeue true puts it back on the
                    // queue, so a handler that keeps throwing sees the same message again.
                    Model.BasicNack(deliveryTag, false, true);
                }
            }
        }

        private static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions
        {
            Converters = { new JsonTimeSpanConverter() }
        };

        private void ProcessEvent(string eventName, ReadOnlySpan<byte> body)
        {
            // Messages whose routing key has no handler, and bodies that fail to deserialize or
            // are null, are still acked and so dropped; a body that fails to deserialize is logged.
            if (_eventHandlers.TryGetValue(eventName, out var handler))
            {
                IEvent @event;

                try
                {
                    // Copies the span to an array, then decodes it as UTF-8.
                    var bodyAsString = Encoding.UTF8.GetString(body.ToArray());
                    // The cast to IEvent sits inside the try, so a type that is not an IEvent
                    // throws InvalidCastException and is logged like a read failure.
                    @event = (IEvent) JsonConvert.DeserializeObject(bodyAsString, handler.EventType);
                }
                catch (Exception e)
                {
                    _logger.LogError(e, "The body of {EventName} could not be read as {EventType}", eventName, handler.EventType);
                    return;
                }

                if (@event == null)
                {
                    return;
                }

                // Exceptions from Handle are not caught here; they reach HandleBasicDeliver and
                // cause a nack with requeue.
                handler.Handle(@event);
            }
        }
    }
}
