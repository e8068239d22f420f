/*
 * Creates live SMPP connections for provider records. For each provider it maps the entity to
 * SmppConnectionProperties and builds an SmppConnection keyed by the provider id with the loader's
 * SmsBulkStopper. It then attaches the loader's five handler instances, registers the connection
 * in ActiveSmppConnections and opens it. LoadActiveConnections does this for every provider with
 * Active set; AddConnection does it for one provider by id and does not check Active, leaving that
 * to the caller.
 */
using Talneren.SMSSender.Data.Model;
using Talneren.SMSSender.Data.Repositories.Interfaces;
using Talneren.SMSSender.Domain.Interfaces;
using Talneren.SMSSender.Domain.Mappers;
using Talneren.SMSSender.SmppSender.Bulk;
using Talneren.SMSSender.SmppSender.Connection;
using Talneren.SMSSender.SmppSender.Core.Handlers;
using System;
using System.Threading.Tasks;

namespace Talneren.SMSSender.Domain.Services
{
    public class SmppProvidersLoader : ISmppProvidersLoader
    {
        private readonly ActiveSmppConnections _activeSmppConnections;
        private readonly IConnectionStateChangeHandler _connectionStateChangeHandler;
        private readonly IDeliveryHandler _deliveryHandler;
        private readonly IReadHandler _readHandler;
        private readonly ISendingErrorHandler _sendingErrorHandler;
        private readonly ISuccessSentHandler _successSentHandler;
        private readonly SmppConnectionPropertiesMapper _smppConnectionPropertiesMapper;

        private readonly SmsBulkStopper _smsBulkStopper;

        public SmppProvidersLoader(ActiveSmppConnections activeSmppConnections,
            IConnectionStateChangeHandler connectionStateChangeHandler,
            IDeliveryHandler deliveryHandler,
            IReadHandler readHandler,
            ISendingErrorHandler sendingErrorHandler,
            ISuccessSentHandler successSentHandler,
            SmppConnectionPropertiesMapper smppConnectionPropertiesMapper,
            SmsBulkStopper smsBulkStopper)
        {
            _activeSmppConnections = activeSmppConnections;
            _connectionStateChangeHandler = connectionStateChangeHandler;
            _deliveryHandler = deliveryHandler;
            _readHandler = readHandler;
            _sendingErrorHandler = sendingErrorHandler;
            _successSentHandler = successSentHandler;
            _smppConnectionPropertiesMapper = smppConnectionPropertiesMapper;
            _smsBulkStopper = smsBulkStopper;
        }

        /// <summary>
        /// The repository comes from the caller rather than the constructor, so the caller decides
        /// which DI scope the query runs in.
        /// </summary>
        public async Task LoadActiveConnections(IRepository<SmppSMSProvider> providersRepository)
        {
            var providers = await providersRepository.GetByFilterAsync(p => p.Active == true);

            foreach (var provider in providers)
            {
                var properties = _smppConnectionPropertiesMapper.FromEntityMapper.Map<SmppConnectionProperties>(provider);
                // Every connection built here receives the stopper instance this loader was given,
                // so a bulk id added to it is visible to each of them.
                var connection = new SmppConnection(provider.Id, properties, _smsBulkStopper);

                // Handlers are attached before Open, so callbacks raised once the connection
                // starts find them set. In this loop one instance of each handler is shared by all
                // connections.
                connection.SetConnectionStateChangeHandler(_connectionStateChangeHandler);
                connection.SetDeliveryNotificationHandler(_deliveryHandler);
                connection.SetReadNotificationHandler(_readHandler);
                connection.SetSendingErrorHandler(_sendingErrorHandler);
                connection.SetSuccessSentHandler(_successSentHandler);
                
                // The connection is registered under the provider id, the same key
                // SmppSmsProviderService uses to find and dispose it.
                _activeSmppConnections.Add(provider.Id, connection);
               
                connection.Open();
            }
        }

        public async Task AddConnection(Guid providerId, IRepository<SmppSMSProvider> providersRepository)
        {
            var provider = await providersRepository.GetItemByFilterAsync(p => p.Id == providerId);

            var properties = _smppConnectionPropertiesMapper.FromEntityMapper.Map<SmppConnectionProperties>(provider);
            var connection = new SmppConnection(providerId, properties, _smsBulkStopper);

            connection.SetConnectionStateChangeHandler(_connectionStateChangeHandler);
            connection.SetDeliveryNotificationHandler(_deliveryHandler);
            connection.SetReadNotificationHandler(_readHandler);
            connection.SetSendingErrorHandler(_sendingErrorHandler);
            connection.SetSuccessSentHandler(_successSentHandler);

            _activeSmppConnections.Add(providerId, connection);

            connection.Open();
        }
    }
}
