/*
 * Entity for one timestamped log entry about an SMPP provider. It stores a message text, whether
 * the connection was open and a SentToCreatio flag.
 */
namespace Talneren.SMSSender.Data.Model;

using System;
using Interfaces;

public class SmppSmsProviderLog : IEntity {
	public Guid Id { get; set; }
	public DateTime Time { get; set; }
	public Guid ProviderId { get; set; }
	public SmppSMSProvider Provider { get; set; }
	public string Message { get; set; }
	public bool IsConnectionOpened { get; set; }
	public bool SentToCreatio { get; set; }
}
