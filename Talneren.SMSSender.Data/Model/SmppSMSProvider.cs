/*
 * Entity holding the connection settings for one SMPP provider: host, port, login, password, an
 * active flag and a throttling value. It has required Guid references to the NPI, TON, version and
 * encoding lookups, and a list of sender names whose items point back to this provider.
 */
namespace Talneren.SMSSender.Data.Model;

using System;
using System.Collections.Generic;
using Interfaces;

public class SmppSMSProvider : IEntity {
	public Guid Id { get; set; }
	public bool Active { get; set; }
	public string Host { get; set; }
	public string Login { get; set; }
	public string Name { get; set; }
	public string Password { get; set; }
	public int Port { get; set; }
	public Guid SmppNPIId { get; set; }
	public SmppNPI SmppNPI { get; set; }
	public Guid SmppTONId { get; set; }
	public SmppTON SmppTON { get; set; }
	public Guid SmppVersionId { get; set; }
	public SmppVersion SmppVersion { get; set; }
	public int Throttling { get; set; }
	public Guid SmsEncodingId { get; set; }
	public SmsEncoding SmsEncoding { get; set; }
	public List<SmppSenderName> SmppSenderNames { get; set; }
}
