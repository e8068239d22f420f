/*
 * Session identity made of an id plus the last and current session strings.
 */
namespace Talneren.SmsSender.Core.Message
{
    public interface ISession
    {
        string Id { get; set; }
        string LastSession { get; set; }
        string CurrentSession { get; set; }

    }
}
