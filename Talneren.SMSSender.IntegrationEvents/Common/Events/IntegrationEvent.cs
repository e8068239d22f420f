using System;

namespace Talneren.SMSSender.IntegrationEvents.Common.Events
{
    /// <summary>
    /// Base of every published event: its id, and the queue of the bus that published it.
    /// </summary>
    public class IntegrationEvent : IEvent
    {
        public Guid Id { get; set; }
        public string From { get; set; }
    }
}
