/*
 * Property bag for an SMS to one contact: text, provider, sender name, and which of its numbers to
 * use, or all.
 */
using System;
using Talneren.SmsSender.Core.Enums;

namespace Talneren.SmsSender.Core
{
	public class ContactSmsProperties
	{
		public Guid ContactId { get; set; }
		public string Text { get; set; }
		public Guid ProviderId { get; set; }
		public string SenderName { get; set; }
		public UsingNumberTypes UsingNumberTypes { get; set; }
		public bool UsingAllNumbers { get; set; }
	}
}
