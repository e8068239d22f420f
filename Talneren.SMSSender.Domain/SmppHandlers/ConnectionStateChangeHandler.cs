/*
 * Forwards SMPP connection state changes to the callback service, which writes a connection log
 * under the connection's id.
 */
using Talneren.SMSSender.Domain.Interfaces;
using Talneren.SMSSender.SmppSender.Connection;
using Talneren.SMSSender.SmppSender.Core;
using Talneren.SMSSender.SmppSender.Core.Handlers;

namespace Talneren.SMSSender.Domain.SmppHandlers
{
    public class ConnectionStateChangeHandler : IConnectionStateChangeHandler
    {
        private readonly ISMSCallbackService _smsCallbackService;

        public ConnectionStateChangeHandler(ISMSCallbackService smsCallbackService)
        {
            _smsCallbackService = smsCallbackService;
        }
        public void Handle(SmppConnection connection, ConnectionState state)
        {
            // Wait blocks the calling thread until the log is written, and a failure surfaces here
            // as an AggregateException.
            _smsCallbackService.WriteConnectionLog(connection.ConnectionId, state).Wait();
        }
    }
}
