/*
 * Outcome of one send, keeping response errors separate from exception errors.
 */
namespace Talneren.SMSSender.Application
{
    public class SendSmsResult
    {
        public bool Success { get; set; }

        public string ErrorFromResponse { get; set; }

        public string ErrorFromException { get; set; }
    }
}
