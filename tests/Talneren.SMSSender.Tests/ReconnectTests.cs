/*
 * Exercises SmppConnection directly, without going through the service. One test points it at a
 * port with nothing listening and records each state change with its time, to measure the pause
 * between a Closed and the next Connecting. The other binds to the SMSC node process, queues two
 * messages and disposes the connection. It then checks through a weak reference that nothing still
 * holds the connection.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Threading;
using Talneren.SMSSender.SmppSender.Bulk;
using Talneren.SMSSender.SmppSender.Connection;
using Talneren.SMSSender.SmppSender.Core;
using Talneren.SMSSender.SmppSender.Core.Handlers;
using Xunit;

namespace Talneren.SMSSender.Tests
{
    /// <summary>
    /// SmppConnection's reconnect rule: the wait after each close grows by two seconds from three; and its
    /// Dispose, which ends the queues. It runs in the service's collection, apart from the service's start,
    /// which would hold up its timers.
    /// </summary>
    [Collection("Service")]
    public class ReconnectTests
    {
        /// <summary>
        /// Timestamps every state change in UTC; a concurrent queue lets the test read entries
        /// while reports keep arriving from other threads.
        /// </summary>
        private class Recorder : IConnectionStateChangeHandler
        {
            public ConcurrentQueue<(ConnectionState State, DateTime Time)> States { get; } = new ConcurrentQueue<(ConnectionState, DateTime)>();

            public void Handle(SmppConnection connection, ConnectionState state) => States.Enqueue((state, DateTime.UtcNow));
        }

        [Fact]
        public void WaitAfterEachCloseGrowsByTwoSeconds()
        {
            // Port 0 makes the OS pick a free port, and stopping the listener at once leaves it
            // closed, so every bind attempt is refused.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            var recorder = new Recorder();
            var connection = new SmppConnection(Guid.NewGuid(),
                new SmppConnectionProperties { Host = "127.0.0.1", Port = port, SystemId = "talneren", Password = "x" }, new SmsBulkStopper());
            connection.SetConnectionStateChangeHandler(recorder);
            connection.Open();
            // Three Connecting entries mean two close-and-retry cycles, enough to measure two
            // waits.
            ServiceFixture.WaitFor(() => recorder.States.Count(s => s.State == ConnectionState.Connecting) == 3, "three binds");
            connection.Dispose();

            // A wait runs from a close to the next bind.
            var states = recorder.States.ToArray();
            var waits = states.Zip(states.Skip(1), (closed, next) => (closed, next))
                .Where(p => p.closed.State == ConnectionState.Closed && p.next.State == ConnectionState.Connecting)
                .Select(p => p.next.Time - p.closed.Time).ToArray();
            // The expected waits are about 3 s and 5 s; the margins of 2.9 s and 1.8 s allow for
            // timer slack.
            Assert.True(waits[0].TotalSeconds >= 2.9, $"first wait {waits[0]}");
            Assert.True((waits[1] - waits[0]).TotalSeconds >= 1.8, $"second wait {waits[1]} after a first of {waits[0]}");
        }

        [Fact]
        public void DisposeEndsTheQueuesOfMessagesLeftUnsent()
        {
            var connection = ConnectionDisposedWithQueuedMessages();
            // The sleep gives the queue loops time to see the disposal and end. The collections on
            // either side of the finalizer wait free anything a finalizer released. A loop still
            // running would keep the connection reachable, leaving IsAlive true.
            Thread.Sleep(1000);
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
            Assert.False(connection.IsAlive, "the disposed connection's queue loops still run");
        }

        /// <summary>
        /// Kept out of line so that no local in the test method holds the connection; only the weak
        /// reference leaves this method.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static WeakReference ConnectionDisposedWithQueuedMessages()
        {
            var connection = new SmppConnection(Guid.NewGuid(), new SmppConnectionProperties
                { Host = "127.0.0.1", Port = ServiceFixture.SmscPort, SystemId = "talneren", Password = "smpp-secret" }, new SmsBulkStopper());
            connection.Open();
            ServiceFixture.WaitFor(() => connection.State == ConnectionState.Connected, "the bind");
            connection.SendMessage(Guid.NewGuid(), "79000000001", "first", "Talneren");
            connection.SendMessage(Guid.NewGuid(), "79000000002", "second", "Talneren");
            connection.Dispose();
            return new WeakReference(connection);
        }
    }
}
