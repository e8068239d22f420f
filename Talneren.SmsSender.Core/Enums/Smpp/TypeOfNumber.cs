/*
 * SMPP type-of-number byte codes that describe the format of source and destination addresses.
 */
namespace Talneren.SmsSender.Core.Enums.Smpp
{
	public enum TypeOfNumber : byte
	{
		Unknown = 0x00,
		International = 0x01,
		National = 0x02,
		NetworkSpecific = 0x03,
		SubscriberNumber = 0x04,
		Aphanumeric = 0x05,
		Abbreviated = 0x06
	}
}
