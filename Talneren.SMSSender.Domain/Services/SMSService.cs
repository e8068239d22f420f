/*
 * Takes a send request event, stores it as a new SMSMessage and hands it to one channel: Viber, an
 * HTTP provider or an active SMPP connection. The row is saved before any sending, so the status
 * updaters that look it up by Id can find it. Viber results are recorded here through the Viber
 * status updater. For HTTP and SMPP this method records no send result itself.
 */
using Talneren.SMSSender.Data.Model;
using Talneren.SMSSender.Data.Repositories.Interfaces;
using Talneren.SMSSender.Domain.Interfaces;
using Talneren.SMSSender.HttpSender.Interfaces;
using Talneren.SMSSender.IntegrationEvents.Sms;
using Talneren.SMSSender.SmppSender.Connection;
using Talneren.Sender.Zagruzka;
using System;
using System.Threading.Tasks;
using static Talneren.SMSSender.Constants.SmsConstants;

namespace Talneren.SMSSender.Domain.Services
{
    public class SMSService : ISMSService
    {
        private readonly IRepository<SMSMessage> _smsRepository;
        private readonly IEntityEventMapper _entityEventMapper;
        private readonly IUnitOfWork _unitOfWork;
        private readonly ActiveSmppConnections _activeSmppConnections;
        private readonly IHttpSmsSenderService _httpSmsSenderService;
        private readonly IViberMessageStatusUpdater _viberMessageStatusUpdater;

        public SMSService(
            IRepository<SMSMessage> smsRepository,
            IEntityEventMapper entityEventMapper,
            IUnitOfWork unitOfWork,
            ActiveSmppConnections activeSmppConnections,
            IHttpSmsSenderService httpSmsSenderService,
            IViberMessageStatusUpdater viberMessageStatusUpdater)
        {
            _smsRepository = smsRepository;
            _entityEventMapper = entityEventMapper;
            _unitOfWork = unitOfWork;
            _activeSmppConnections = activeSmppConnections;
            _httpSmsSenderService = httpSmsSenderService;
            _viberMessageStatusUpdater = viberMessageStatusUpdater;

        }

        public async Task CreateSms(SendSmsEvent sendSmsEvent)
        {
            var smsMessage = _entityEventMapper.SmsMessage.MapperFromEvent.Map<SMSMessage>(sendSmsEvent);

            _smsRepository.Create(smsMessage);
            await _unitOfWork.SaveAsync();

            if (sendSmsEvent.SendToViber)
            {
                // BulkId must have a value on the Viber path, or .Value throws after the row is
                // already saved. The result is a plain string: any answer containing OK counts as
                // sent, and anything else is stored whole as the error text.
                string viberResult = ViberSender.Send(sendSmsEvent.ViberSettings, sendSmsEvent.Id,sendSmsEvent.BulkId.Value, sendSmsEvent.MessageText, sendSmsEvent.Phone);

                if (viberResult.Contains("OK"))
                {
                    await _viberMessageStatusUpdater.SetViberMessageSent(sendSmsEvent.Id);
                }
                else
                {
                    await _viberMessageStatusUpdater.SetViberMessageError(sendSmsEvent.Id, viberResult);
                }

                return;
            }
            
            // Any protocol other than Http is treated as SMPP.
            if (sendSmsEvent.SmsSenderProtocolId == Protocol.Http)
            {
                await _httpSmsSenderService.SendMessage(sendSmsEvent);
            }
            else
            {
                // SmppSMSProviderId must be set for SMPP requests. The connection is looked up by
                // that provider id among the active ones.
                var smppConnection = _activeSmppConnections.Get(sendSmsEvent.SmppSMSProviderId.Value);

                if (smppConnection is null)
                {
                    // Only the error text is written here; the status field is not changed.
                    smsMessage.ErrorMessage = "Smpp connection is not found or not active";
                    _smsRepository.Update(smsMessage);
                    await _unitOfWork.SaveAsync();
                    return;
                }

                smppConnection.SendMessage(sendSmsEvent.Id, sendSmsEvent.Phone, sendSmsEvent.MessageText, sendSmsEvent.SourceAddress, sendSmsEvent.BulkId);
            }

        }
    }
}
