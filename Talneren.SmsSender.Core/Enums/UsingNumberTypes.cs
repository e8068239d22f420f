/*
 * Flag set of phone number kinds; the values are powers of two so they combine, e.g. Mobile |
 * Business is 3.
 */
using System;

namespace Talneren.SmsSender.Core.Enums
{
	[Flags]
	public enum UsingNumberTypes
	{
		Mobile = 1,
		Business = 2,
		Other = 4
	}
}
