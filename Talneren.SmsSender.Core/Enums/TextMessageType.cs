/*
 * Marks a platform text message as a test send, a bulk mailing or a single-contact message.
 */
namespace Talneren.SmsSender.Core.Enums
{
	public enum TextMessageType
	{
		Test,
		Bulk,
		Contact
	}
}
