/*
 * Serializable data contract that pairs a bulk id with a status id.
 */
using System;
using System.Runtime.Serialization;

namespace Talneren.SmsSender.Core
{
	[DataContract]
	public class UpdateStatusMessage
	{
		[DataMember]
		public Guid BulkId { get; set; }
		[DataMember]
		public Guid StatusId { get; set; }
	}
}
