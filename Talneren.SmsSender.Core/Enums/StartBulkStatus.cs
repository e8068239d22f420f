/*
 * Outcomes a bulk start can report: started, inactive provider, closed connection, or no
 * recipients.
 */
namespace Talneren.SmsSender.Core.Enums
{
	public enum StartBulkStatus
	{
		Success,
		ProviderNotActive,
		ConnectionClosed,
		AudienceIsEmpty
	}
}
