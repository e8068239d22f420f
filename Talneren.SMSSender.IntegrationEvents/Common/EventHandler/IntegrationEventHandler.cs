using System;
using Microsoft.Extensions.DependencyInjection;
using Talneren.SMSSender.IntegrationEvents.Common.Events;

namespace Talneren.SMSSender.IntegrationEvents.Common.EventHandler
{
    /// <summary>
    /// Singleton dispatcher: each event gets a DI scope of its own, so the scoped handler, its
    /// repositories and its unit of work live only as long as that event's handling.
    /// </summary>
    public class IntegrationEventHandler : IEventHandler
    {
        private readonly IServiceProvider _serviceProvider;

        public IntegrationEventHandler(IServiceProvider serviceProvider)
        {
            _serviceProvider = serviceProvider;
        }

        public void Handle<T>(T @event) where T : IEvent
        {
            using var scope = _serviceProvider.CreateScope();
            scope.ServiceProvider.GetRequiredService<IIntegrationEventHandler<T>>().Handle(@event);
        }
    }

    /// <summary>
    /// The bus-side handler of events of type T: hands each one to the IEventHandler.
    /// </summary>
    public class Handler<T> : IHandler where T : IEvent
    {
        private readonly IEventHandler _eventHandler;

        public Handler(IEventHandler eventHandler)
        {
            _eventHandler = eventHandler;
        }

        public Type EventType => typeof(T);

        public void Handle(IEvent @event) => _eventHandler.Handle((T)@event);
    }
}
