using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace Talneren.SMSSender.SmppSender.Connection
{
    /// <summary>
    /// Коллекция SMPP соединений, обеспечивающая мгновенный доступ к соединению по аппаратному идентификатору устройства.
    /// </summary>
    public class ActiveSmppConnections
    {
        private ConcurrentDictionary<Guid, SmppConnection> _connections;

        /// <summary>
        /// Создание нового экземпляра <see cref="ActiveSmppConnections"/>.
        /// </summary>
        public ActiveSmppConnections()
        {
            _connections = new ConcurrentDictionary<Guid, SmppConnection>();
        }

        /// <summary>
        /// Добавление нового соединения к списку существующих.
        /// </summary>
        /// <param name="connectionId">Аппаратный идентификатор устройства, использующего данное соединение.</param>.
        /// <param name="connection">Соединение, доступное по данному идентификатору.</param>.
        public void Add(Guid connectionId, SmppConnection connection)
        {
            // TryAdd keeps the first connection stored for an id. A second one for the same id is
            // ignored: it is not stored, disposed or reported.
            _connections.TryAdd(connectionId, connection);
        }

        /// <summary>
        /// Получение соединения по аппаратному идентификатору устройства.
        /// </summary>
        /// <param name="connectionId">Аппаратных идентификатор устройства.</param>.
        /// <returns>Соединение с SMPP сервером, которое существует и доступно для указанного устройства.</returns>
        public SmppConnection Get(Guid connectionId)
        {
            // Returns null when no connection is stored for the id.
            return _connections.GetValueOrDefault(connectionId);
        }

        /// <summary>
        /// Удаление существующего соединения и сброс ассоциации с указанным аппаратным идентификатором.
        /// </summary>
        /// <param name="connectionId">Аппаратный идентификатор устройства, у которого необходимо сбросить соединение.</param>
        public void Remove(Guid connectionId)
        {
            // The connection is disposed before its entry is removed. An unknown id does nothing.
            _connections.TryGetValue(connectionId, out var connection);
            connection?.Dispose();
            _connections.TryRemove(connectionId, out _);
        }
    }
}
