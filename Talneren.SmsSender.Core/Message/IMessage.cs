/*
 * Provider-neutral message: source and destination addresses, text, whether a delivery receipt is
 * requested, and the sending session.
 */
namespace Talneren.SmsSender.Core.Message
{
    public interface IMessage
    {
        string DestinationAddress { get; set; }

        string SourceAddress { get; set; }

        string Text { get; set; }

        bool RegisterDeliveryNotification { get; set; }

        ISession Session { get; set; }
    }
}
