namespace Talneren.SMSSender.IntegrationEvents.Common.Events
{
    /// <summary>
    /// Publishes events under a routing key and consumes the subscribed ones.
    /// </summary>
    public interface IEventBus : IConnection
    {
        void Subscribe(ISubscriptionConfig subscriptions);

        void Publish<T>(string eventName, T @event) where T : IntegrationEvent;
    }
}
