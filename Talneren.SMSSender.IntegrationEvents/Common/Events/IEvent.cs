namespace Talneren.SMSSender.IntegrationEvents.Common.Events
{
    /// <summary>
    /// Marks a type that travels over an event bus.
    /// </summary>
    public interface IEvent
    {
    }
}
