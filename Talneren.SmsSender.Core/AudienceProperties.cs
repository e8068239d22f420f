/*
 * Plain property bag for one audience row: its ids, phone number and the DoNotUseSms flag.
 */
using System;

namespace Talneren.SmsSender.Core
{

	public class AudienceProperties
	{
		public Guid AudienceId { get; set; }
		public Guid ContactId { get; set; }
		public Guid AccountId { get; set; }
		public string Phone { get; set; }
		public bool DoNotUseSms { get; set; }
	}
}
