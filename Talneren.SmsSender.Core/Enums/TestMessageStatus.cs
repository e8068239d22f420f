/*
 * Outcomes a test send can report; the same as the bulk start outcomes except the empty-audience
 * case.
 */
namespace Talneren.SmsSender.Core.Enums
{
	public enum TestMessageStatus
    {
        Success,
        ProviderNotActive,
		ConnectionClosed
    }
}
