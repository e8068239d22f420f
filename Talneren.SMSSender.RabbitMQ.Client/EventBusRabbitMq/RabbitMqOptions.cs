/*
 * Connection and topology settings for EventBusRabbitMq. An unset Port stays 0 and maps to the
 * client default, RetryCount 5 allows six connection attempts, and StrictConsumeOrder turns on
 * single-active-consumer for the queue.
 */
namespace Talneren.SMSSender.RabbitMQ.Client.EventBusRabbitMq
{
    public class RabbitMqOptions
    {
        public string HostName { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string QueueName { get; set; }
        public int Port { get; set; }
        public string ExchangeName { get; set; } = "talneren.loyalty";
        public int RetryCount { get; set; } = 5;
        public string VirtualHost { get; set; } = "/";
        public bool StrictConsumeOrder { get; set; } = true;
    }
}
