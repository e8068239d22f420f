/*
 * Resolves a macro value from an id and arguments within a platform UserConnection.
 */
using BPMSoft.Core;

namespace Talneren.SmsSender.Core 
{
	public interface IMacros 
	{
		UserConnection UserConnection { get; }
		string GetMacrosValue(System.Guid id, object arguments);
	}
}
