namespace Talneren.SMSSender.IntegrationEvents.Common.Events
{
    /// <summary>
    /// The application's handler of one event type, resolved from a DI scope for each event.
    /// </summary>
    public interface IIntegrationEventHandler<in T> where T : IEvent
    {
        void Handle(T @event);
    }
}
