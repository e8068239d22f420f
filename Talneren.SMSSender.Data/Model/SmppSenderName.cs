/*
 * Entity for one sender name, linked back to its owning SmppSMSProvider.
 */
namespace Talneren.SMSSender.Data.Model;

using System;
using Interfaces;

public class SmppSenderName : IEntity {
	public Guid Id { get; set; }
	public string Name { get; set; }
	public SmppSMSProvider Provider { get; set; }
}
