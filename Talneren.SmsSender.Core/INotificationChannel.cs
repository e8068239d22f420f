/*
 * Posts an arbitrary message object under a given sender name.
 */
namespace Talneren.SmsSender.Core 
{
    public interface INotificationChannel
    {
        void PostMessage(string senderName, object message);
    }
}
