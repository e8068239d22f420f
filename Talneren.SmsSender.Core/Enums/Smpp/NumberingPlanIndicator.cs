/*
 * SMPP numbering plan indicator byte codes, used together with type of number to describe an
 * address.
 */
namespace Talneren.SmsSender.Core.Enums.Smpp
{
	public enum NumberingPlanIndicator : byte
	{
		Unknown = 0x00,
		Isdn = 0x01,
		Data = 0x03,
		Telex = 0x04,
		LandMobile = 0x06,
		National = 0x08,
		Private = 0x09,
		Ermes = 0x0A,
		Internet = 0x0E,
		WapClient = 0x12
	}
}
