/*
 * Keeps a thread-safe registry of HTTP SMS services keyed by name, meant to be shared as one
 * instance so every sender sees the same connections.
 */
using Talneren.SMSSender.Application.Services;
using System.Collections.Concurrent;

namespace Talneren.SMSSender.HttpSender.Connection
{
    public class ExistsHttpProvider
    {
        private ConcurrentDictionary<string, IHttpSmsService> _connections;

        public ExistsHttpProvider()
        {
            _connections = new ConcurrentDictionary<string, IHttpSmsService>();
        }

        public void Add(string name, IHttpSmsService connection)
        {
            // A duplicate name leaves the existing entry in place.
            _connections.TryAdd(name, connection);
        }

        public IHttpSmsService Get(string name)
        {
            // The lookup uses the lower-cased name, and a missing name returns null.
            _connections.TryGetValue(name.ToLower(), out var connection);
            return connection;
        }

        public void Remove(string name)
        {
            _connections.TryRemove(name, out _);
        }

    }
}
