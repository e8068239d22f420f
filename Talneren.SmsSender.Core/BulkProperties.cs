/*
 * Describes one bulk mailing: id, name, template, sender name, Viber flag and settings, session,
 * SMPP provider, and the type, category and status lookup ids.
 */
using System;
using Talneren.SMSSender.IntegrationEvents.Viber;
using Talneren.SmsSender.Core.Message;

namespace Talneren.SmsSender.Core
{
	public class BulkProperties
	{
		public Guid Id { get; set; }
		public string SenderName { get; set; }
		public string Name { get; set; }
		public string Template { get; set; }
		public bool SendToViber { get; set; }
		public ViberSettings ViberSettings { get; set; }
		public ISession Session { get; set; }
		public SmppProvider Provider { get; set; }
		public Guid Type { get; set; }
		public Guid Category { get; set; }
		public Guid Status { get; set; }
	}
}
