/*
 * Plain ISession holder for a session id plus the last and current session strings.
 */
namespace Talneren.SmsSender.Core.Message
{
    public class BulkSession : ISession
    {
        public string Id { get; set; }
        public string LastSession { get; set; }
        public string CurrentSession { get; set; }

    }
}
