/*
 * Entity for one SMS message. It holds the text and phone number, a required status reference,
 * optional links to an SMPP provider, a sender protocol and a bulk Id, and nullable timestamps for
 * when the message was read, sent, delivered and last updated.
 */
namespace Talneren.SMSSender.Data.Model;

using System;
using Interfaces;

public class SMSMessage : IEntity {
	public Guid Id { get; set; }
	public string MessageText { get; set; }
	public string Phone { get; set; }
	/// <summary>
	/// Each new instance starts with this fixed status Id until a caller assigns another.
	/// </summary>
	public Guid SmsStatusId { get; set; } = new Guid("36FC67C2-DCA2-47C5-9BF5-1165CF5C1C99");
	public SmsStatus SmsStatus { get; set; }
	public string ProviderMessageId { get; set; }
	public DateTime? ReadDate { get; set; }
	public DateTime? SentDate { get; set; }
	public DateTime? DeliveryDate { get; set; }
	public Guid? SmppSMSProviderId { get; set; }
	public SmppSMSProvider SmppSMSProvider { get; set; }
	public string SourceAddress { get; set; }
	public string ErrorMessage { get; set; }
	public DateTime? SentToCreatioTime { get; set; }
	public DateTime? LastUpdatedTime { get; set; }
	public Guid? SmsBulkId { get; set; }
	public Guid? SmsSenderProtocolId { get; set; }
	public SmsSenderProtocol SmsSenderProtocol { get; set; }
	public string HttpProviderName { get; set; }
}
