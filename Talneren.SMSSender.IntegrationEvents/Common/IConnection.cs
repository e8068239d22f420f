namespace Talneren.SMSSender.IntegrationEvents.Common
{
    /// <summary>
    /// A link to a broker that can report whether it is open.
    /// </summary>
    public interface IConnection
    {
        bool IsConnected { get; }
    }
}
