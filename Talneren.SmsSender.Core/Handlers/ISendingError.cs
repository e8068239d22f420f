/*
 * Pairs a failed message with the exception raised while sending it.
 */
using Talneren.SmsSender.Core.Message;
using System;

namespace Talneren.SmsSender.Core.Handlers
{
	public interface ISendingError
	{
		Exception Exception { get; }
		IMessage Message { get; }
	}
}
