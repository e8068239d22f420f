using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Talneren.SMSSender.SmppSender.Bulk;
using Talneren.SMSSender.SmppSender.Connection;
using Talneren.SMSSender.SmppSender.Core;
using Talneren.SMSSender.SmppSender.Core.Handlers;
using Xunit;

namespace Talneren.SMSSender.Tests
{
    /// <summary>
    /// SmppConnection's reconnect rule: the wait after each close grows by two seconds from three.
    /// </summary>
    public class ReconnectTests
    {
        private class Recorder : IConnectionStateChangeHandler
        {
            public ConcurrentQueue<(ConnectionState State, DateTime Time)> States { get; } = new ConcurrentQueue<(ConnectionState, DateTime)>();

            public void Handle(SmppConnection connection, ConnectionState state) => States.Enqueue((state, DateTime.UtcNow));
        }

        [Fact]
        public void WaitAfterEachCloseGrowsByTwoSeconds()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            var recorder = new Recorder();
            var connection = new SmppConnection(Guid.NewGuid(),
                new SmppConnectionProperties { Host = "127.0.0.1", Port = port, SystemId = "talneren", Password = "x" }, new SmsBulkStopper());
            connection.SetConnectionStateChangeHandler(recorder);
            connection.Open();
            ServiceFixture.WaitFor(() => recorder.States.Count(s => s.State == ConnectionState.Connecting) == 3, "three binds");
            connection.Dispose();

            var binds = recorder.States.Where(s => s.State == ConnectionState.Connecting).Select(s => s.Time).ToArray();
            Assert.InRange((binds[1] - binds[0]).TotalSeconds, 2.9, 4);
            Assert.InRange((binds[2] - binds[1]).TotalSeconds, 4.9, 6);
        }
    }
}
