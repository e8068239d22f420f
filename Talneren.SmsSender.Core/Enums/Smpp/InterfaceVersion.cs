/*
 * SMPP interface versions 3.3 and 3.4, held as uint codes.
 */
namespace Talneren.SmsSender.Core.Enums.Smpp
{
	public enum InterfaceVersion : uint
	{
		V33 = 0x33,
		V34 = 0x34
	}
}
