/*
 * Publishes pending state changes to RabbitMQ event buses and records which rows went out. Each
 * method loads the rows still to be sent and maps them to events. Only when the bus is connected
 * does it publish each event, mark or delete the matching row, and commit everything with a single
 * SaveAsync. Any exception is logged and swallowed, so a failure part way skips SaveAsync in that
 * call and leaves the rows pending, including those whose events were already published.
 */
using Talneren.SMSSender.IntegrationEvents.Sms;
using Talneren.SMSSender.RabbitMQ.Client;
using Talneren.SMSSender.Data.Repositories.Interfaces;
using Talneren.SMSSender.Data.Model;
using System.Threading.Tasks;
using System.Linq;
using System;
using Talneren.SMSSender.Domain.Interfaces;
using AutoMapper;
using Talneren.SMSSender.Constants;

namespace Talneren.SMSSender.Domain.Services
{
    public class PublishToCreatioService : IPublishToCreatioService
    {
        private readonly RabbitMQEventBuses _rabbitMQEventBuses;
        private readonly IEntityEventMapper _entityEventMapper;
        private readonly IRepository<SmppSmsProviderLog> _smsProviderLogRepository;
        private readonly IRepository<SMSMessage> _smsMessageRepository;
        private readonly IUnitOfWork _unitOfWork;
        private readonly NLog.Logger _log;
        public PublishToCreatioService(RabbitMQEventBuses rabbitMQEventBuses,
            IEntityEventMapper entityEventMapper,
            IRepository<SmppSmsProviderLog> smsProviderLogRepository,
            IRepository<SMSMessage> smsMessageRepository,
            IUnitOfWork unitOfWork)
        {
            _rabbitMQEventBuses = rabbitMQEventBuses;
            _entityEventMapper = entityEventMapper;
            _smsProviderLogRepository = smsProviderLogRepository;
            _smsMessageRepository = smsMessageRepository;
            _unitOfWork = unitOfWork;
            _log = NLog.LogManager.GetCurrentClassLogger();
        }

        public async Task PublishProviderLog()
        {
            var eventBus = _rabbitMQEventBuses.GetEventBus("ProviderStatusChanged");

            var statuses = await _smsProviderLogRepository.GetByFilterAsync(l => l.SentToCreatio == false);

            // Select is lazy, so mapping runs inside the foreach below and mapping errors are
            // caught and logged like publish errors.
            var events = statuses.Select(l =>
            {
                return _entityEventMapper.SmppConnectionStatusUpdated.MapperToEvent.Map<SmppConnectionStatusEvent>(l);
            });

            try
            {
                // While the bus is disconnected nothing is published or flagged, and the same rows
                // are picked up again on the next call.
                if (eventBus.IsConnected)
                {
                    foreach (var @event in events)
                    {
                        eventBus.Publish("ConnectionStatusEvent", @event);

                        // Finds the source row by the event's Id, so the mapper must copy Id. A
                        // missing match makes First throw, which ends the loop through the catch.
                        var log = statuses.First(l => l.Id == @event.Id);
                        log.SentToCreatio = true;
                        _smsProviderLogRepository.Update(log);
                    }
                    await _unitOfWork.SaveAsync();
                }
            }
            catch (Exception e)
            {
                _log.Error("Sending provider logs to creatio failed: " + "\n" + $"Exception:{e.Message}");
            }
        }

        public async Task PublishSmsInfo()
        {
            var eventBus = _rabbitMQEventBuses.GetEventBus("SmsStatusChanged");

            // A message is due when it was never sent or was changed after its last send, and its
            // status is not New. Example: sent at 10:00 and updated at 10:05 gives 10:05 > 10:00,
            // so it is published again.
            var statuses = await _smsMessageRepository.GetByFilterAsync(s => (s.SentToCreatioTime == null || s.LastUpdatedTime > s.SentToCreatioTime) && s.SmsStatusId != SmsConstants.SmsStatus.New);

            var events = statuses.Select(s =>
            {
                return _entityEventMapper.SmsStatusUpdated.MapperToEvent.Map<SmsStatusUpdatedEvent>(s);
            });

            try
            {
                if (eventBus.IsConnected)
                {
                    foreach (var @event in events)
                    {
                        eventBus.Publish("SmsStatusUpdatedEvent", @event);

                        var message = statuses.First(s => s.Id == @event.Id);
                        // Delivered messages are deleted once published and are never reselected.
                        // Other messages get a send time, so the filter skips them until their
                        // next update.
                        if (message.SmsStatusId != SmsConstants.SmsStatus.Delivered)
                        {
                            message.SentToCreatioTime = DateTime.UtcNow;
                            _smsMessageRepository.Update(message);
                        }
                        else
                        {
                            _smsMessageRepository.Delete(message.Id);
                        }
                    }
                    await _unitOfWork.SaveAsync();
                }
            }
            catch (Exception e)
            {
                _log.Error("Sending SMS statuses to creatio failed: " + "\n" + $"Exception:{e.Message}");
            }
        }
    }
}
