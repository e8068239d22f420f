using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace Talneren.SmsSender.Core
{
	/// <summary>
	/// Keeps one counter per mailing id for the life of the process. Entries are never removed;
	/// Reset only zeroes them.
	/// </summary>
	public static class MessageCounterFactory
	{
		private static readonly ConcurrentDictionary<Guid, MessageCounter> Counters = new ConcurrentDictionary<Guid, MessageCounter>();

		/// <summary>
		/// Returns the existing counter or registers a new one. Two callers racing on a new id can
		/// both miss the lookup; GetOrAdd then gives both the counter registered first.
		/// </summary>
		public static MessageCounter GetCounter(Guid bulkId) 
		{
			if (Counters.TryGetValue(bulkId, out var counter))
			{
				return counter;
			}
			var newCounter = new MessageCounter();
			return Counters.GetOrAdd(bulkId, newCounter);
		}
	}
}
