/*
 * A fluent list of event-name and handler pairs that a bus reads through Subscriptions. Add
 * appends without checking, so a repeated name gives two entries, in call order.
 */
using System.Collections.Generic;

namespace Talneren.SMSSender.IntegrationEvents.Common.Events
{
    /// <summary>
    /// The event names a bus consumes, each with its handler.
    /// </summary>
    public interface ISubscriptionConfig
    {
        IEnumerable<Subscription> Subscriptions { get; }
    }

    public class Subscription
    {
        public string EventName { get; set; }
        public IHandler Handler { get; set; }
    }

    public class SubscriptionConfig : ISubscriptionConfig
    {
        private readonly List<Subscription> _subscriptions = new List<Subscription>();

        public IEnumerable<Subscription> Subscriptions => _subscriptions;

        public SubscriptionConfig Add(string eventName, IHandler handler)
        {
            _subscriptions.Add(new Subscription { EventName = eventName, Handler = handler });
            // Returning this lets the Add calls be chained, as Program does.
            return this;
        }
    }
}
