/*
 * Describes an SMPP provider account: its id, an active flag and its connection settings. A new
 * SmppConnectionProperties defaults to a max speed of 10, an empty system type, interface 3.4, the
 * ISDN plan, international numbers and UCS2 text. Each SmppProvider starts with such an instance.
 */
using Talneren.SmsSender.Core.Enums.Smpp;
using System;

namespace Talneren.SmsSender.Core 
{
	public class SmppConnectionProperties
	{
		public string Host { get; set; }
		public string Password { get; set; }
		public int Port { get; set; }
		public string SystemId { get; set; }
		public string SystemType { get; set; }
		public uint MaxSpeed { get; set; }
		public InterfaceVersion Version { get; set; }
		public NumberingPlanIndicator Npi { get; set; }
		public TypeOfNumber Ton { get; set; }
		public DataCoding Encoding { get; set; }

		public SmppConnectionProperties()
		{
			MaxSpeed = 10;
			SystemType = "";
			Version = InterfaceVersion.V34;
			Npi = NumberingPlanIndicator.Isdn;
			Ton = TypeOfNumber.International;
			Encoding = DataCoding.Ucs2;
		}
	}

	public class SmppProvider
	{
		public Guid Id { get; set; }
		public bool IsActive { get; set; }
		public SmppConnectionProperties Properties { get; set; } = new SmppConnectionProperties();
	}
}
