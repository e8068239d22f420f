/*
 * Plain property bag for one SMS: its text, provider id, sender name, phone number, and schema and
 * section strings.
 */
using System;

namespace Talneren.SmsSender.Core
{
	public class ActionPanelSmsProperties
	{
		public Guid Id { get; set; }
		public string Text { get; set; }
		public Guid ProviderId { get; set; }
		public string SenderName { get; set; }
		public string Phone { get; set; }
		public string Schema { get; set; }
		public string Section { get; set; }
		public string SectionId { get; set; }
	}
}
