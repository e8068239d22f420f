using System;

namespace Talneren.SMSSender.IntegrationEvents.Common.Events
{
    /// <summary>
    /// Handles consumed events of one type; EventType is what a message body is read as.
    /// </summary>
    public interface IHandler
    {
        Type EventType { get; }

        void Handle(IEvent @event);
    }
}
