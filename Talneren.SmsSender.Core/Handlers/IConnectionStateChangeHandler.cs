/*
 * Callback that receives a provider connection together with an ADO.NET ConnectionState value.
 */
using System.Data;

namespace Talneren.SmsSender.Core.Handlers
{
	public interface IConnectionStateChangeHandler
	{
		void Handle(IProviderConnection connection, ConnectionState state);
	}
}
