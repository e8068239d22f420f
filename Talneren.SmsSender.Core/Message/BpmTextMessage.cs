/*
 * Base type for platform-side text messages. It adds a TextMessageType tag and passes TON and NPI
 * through to TextMessage.
 */
using Talneren.SmsSender.Core.Enums;
using Talneren.SmsSender.Core.Enums.Smpp;

namespace Talneren.SmsSender.Core.Message
{
	public class BpmTextMessage : TextMessage
	{
		public TextMessageType Type { get; set; }
		protected BpmTextMessage(TypeOfNumber ton, NumberingPlanIndicator npi) : base(ton, npi)
		{
		}
	}
}
