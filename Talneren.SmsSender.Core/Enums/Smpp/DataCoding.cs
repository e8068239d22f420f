/*
 * SMPP data_coding byte values that select how message text is encoded.
 */
namespace Talneren.SmsSender.Core.Enums.Smpp
{
	public enum DataCoding : byte
	{
		SmscDefault = 0x00,
		Ascii = 0x01,
		Latin1 = 0x03,
		Ucs2 = 0x08
	}
}
