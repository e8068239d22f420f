using Talneren.SMSSender.IntegrationEvents.Common.Events;

namespace Talneren.SMSSender.IntegrationEvents.Common.EventHandler
{
    /// <summary>
    /// Dispatches a consumed event to the application's IIntegrationEventHandler of its type.
    /// </summary>
    public interface IEventHandler
    {
        void Handle<T>(T @event) where T : IEvent;
    }
}
