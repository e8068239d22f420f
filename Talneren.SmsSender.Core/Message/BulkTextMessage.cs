/*
 * Bulk text message that records the ids of its audience row, its bulk and its contact SMS record.
 */
using Talneren.SmsSender.Core.Enums.Smpp;
using System;

namespace Talneren.SmsSender.Core.Message
{
	public class BulkTextMessage : BpmTextMessage
	{
		public Guid AudienceId { get; set; }
		public Guid BulkId { get; set; }
		public Guid ContactSmsId { get; set; }

		public BulkTextMessage(TypeOfNumber ton, NumberingPlanIndicator npi) : base(ton, npi)
        {
        }
	}
}
