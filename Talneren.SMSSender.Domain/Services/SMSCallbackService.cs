/*
 * Records what SMPP and HTTP senders report about a message on its SMSMessage row (sent, delivered
 * or failed, each with timestamps) and writes SMPP connection state changes to the provider log.
 * Every status method finds the message, changes it, marks it updated in the repository and saves
 * through the shared unit of work; a message that is not found is skipped silently. SetSmsSent
 * stores the provider's message id, which SetSmsDelivered later matches on, so a delivery report
 * only lands after the sent report was saved. Some methods log and swallow exceptions, while the
 * error setters let them reach the caller.
 */
using Talneren.SMSSender.Constants;
using Talneren.SMSSender.Data.Model;
using Talneren.SMSSender.Data.Repositories.Interfaces;
using Talneren.SMSSender.Domain.Interfaces;
using Talneren.SMSSender.SmppSender.Core;
using System;
using System.Threading.Tasks;
using static Talneren.SMSSender.Constants.SmsConstants;
using SmsStatus = Talneren.SMSSender.Constants.SmsConstants.SmsStatus;

namespace Talneren.SMSSender.Domain.Services
{
    public class SMSCallbackService : ISMSCallbackService
    {
        private readonly IRepository<SMSMessage> _smsRepository;
        private readonly IRepository<SmppSmsProviderLog> _smppSmsProviderLogRepository;
        private readonly IUnitOfWork _unitOfWork;
        private readonly NLog.Logger log;
        /// <summary>
        /// Guards the log repository and unit of work in WriteConnectionLog. Only that method takes
        /// it, so the status methods are not serialized against it.
        /// </summary>
        private object _locker = new object();

        public SMSCallbackService(IRepository<SMSMessage> smsRepository, IUnitOfWork unitOfWork, IRepository<SmppSmsProviderLog> smppSmsProviderLogRepository)
        {
            log = NLog.LogManager.GetCurrentClassLogger();
            _smsRepository = smsRepository;
            _unitOfWork = unitOfWork;
            _smppSmsProviderLogRepository = smppSmsProviderLogRepository;
        }

        public async Task SetSmsDelivered(Guid providerId, Guid? messageId, string providerMessageId)
        {
            try
            {
                // The row is found by provider and by ProviderMessageId as stored by SetSmsSent,
                // not by the messageId parameter.
                var message = await _smsRepository.GetItemByFilterAsync(sms => sms.SmppSMSProviderId == providerId && sms.ProviderMessageId == providerMessageId);

                if (message != null)
                {
                    message.DeliveryDate = DateTime.UtcNow;
                    message.LastUpdatedTime = DateTime.UtcNow;
                    message.SmsStatusId = SmsStatus.Delivered;
                    _smsRepository.Update(message);
                    await _unitOfWork.SaveAsync();
                }
            }
            catch (Exception e)
            {
                log.Error("SMS delivery Error: " + "\n" + $"Exception:{e.Message}");
            }
        }

        public async Task SetSmsError(Guid providerId, Guid? messageId, string errorMessage)
        {
            // There is no try block here, so a lookup or save failure reaches the caller. The row
            // is found by messageId alone.
            var message = await _smsRepository.GetItemByFilterAsync(sms => sms.Id == messageId);

            if (message != null)
            {
                message.ErrorMessage = errorMessage;
                message.LastUpdatedTime = DateTime.UtcNow;
                message.SmsStatusId = SmsStatus.NotDelivered;
                _smsRepository.Update(message);
                await _unitOfWork.SaveAsync();
            }
        }

        public async Task HttpSetSmsError(Guid messageId, string httpProviderName, string errorMessage)
        {
            var message = await _smsRepository.GetItemByFilterAsync(sms => sms.Id == messageId);

            if (message != null)
            {
                // This also records the HTTP provider name, which the SMPP error path leaves
                // unchanged.
                message.HttpProviderName = httpProviderName;
                message.ErrorMessage = errorMessage;
                message.LastUpdatedTime = DateTime.UtcNow;
                message.SmsStatusId = SmsStatus.NotDelivered;
                _smsRepository.Update(message);
                await _unitOfWork.SaveAsync();
            }
        }

        public async Task SetSmsSent(Guid providerId, Guid? messageId, string providerMessageId)
        {
            try
            {
                var message = await _smsRepository.GetItemByFilterAsync(sms => sms.Id == messageId);

                if (message != null)
                {
                    // Stored so that the later delivery report, which SetSmsDelivered matches by
                    // provider message id, can find this row.
                    message.ProviderMessageId = providerMessageId;
                    message.SentDate = DateTime.UtcNow;
                    message.SmsStatusId = SmsStatus.Sent;
                    message.LastUpdatedTime = DateTime.UtcNow;
                    _smsRepository.Update(message);
                    await _unitOfWork.SaveAsync();

                }
            }
            catch (Exception e)
            {
                log.Error("Sending SMS to creatio failed: " + "\n" + $"Exception:{e.Message}");
            }
        }

        public async Task HttpSetSmsSent(Guid messageId, Guid bulkId)
        {
            try
            {
                var message = await _smsRepository.GetItemByFilterAsync(sms => sms.Id == messageId);

                if (message != null)
                {
                    // HTTP sends record a bulk id and leave ProviderMessageId unchanged.
                    // SetSmsDelivered matches only on that field.
                    message.SmsBulkId = bulkId;
                    message.SentDate = DateTime.UtcNow;
                    message.SmsStatusId = SmsStatus.Sent;
                    message.LastUpdatedTime = DateTime.UtcNow;
                    _smsRepository.Update(message);
                    await _unitOfWork.SaveAsync();

                }
            }
            catch (Exception e)
            {
                log.Error("Sending SMS to creatio failed: " + "\n" + $"Exception:{e.Message}");
            }
        }

        /// <summary>
        /// Nothing raises read reports: ReadHandler refuses them, and so does this.
        /// </summary>
        public Task SetSmsReaded()
        {
            throw new NotSupportedException();
        }

        public async Task WriteConnectionLog(Guid connectionId, ConnectionState state)
        {
            SmppSmsProviderLog providerLog = null;
            try
            {
                // C# does not allow await inside a lock, so the save below is the synchronous
                // Save. The lock keeps concurrent connection events from creating and saving on
                // the shared repository at the same time.
                lock (_locker)
                {
                    // The enum's integer value indexes the message table, so its values must stay
                    // in step with SmsConstants.ConnectionState. A value with no entry throws and
                    // is logged below.
                    string message = SmsConstants.ConnectionState[(int)state];

                    providerLog = new SmppSmsProviderLog
                    {
                        Id = Guid.NewGuid(),
                        ProviderId = connectionId,
                        Time = DateTime.UtcNow,
                        Message = message,
                        IsConnectionOpened = state == SmppSender.Core.ConnectionState.Connected
                    };
                    _smppSmsProviderLogRepository.Create(providerLog);

                    _unitOfWork.Save();
                }
            }
            catch (Exception e)
            {
                    // Errors are logged and swallowed, so a failed log write never stops the
                    // connection handling that called it; the unsaved entry is dropped, or every
                    // later save of the shared unit of work would fail on it too.
                    if (providerLog != null)
                        lock (_locker)
                            _smppSmsProviderLogRepository.Detach(providerLog);
                    log.Error("Error in SMS sending status: " + "\n" + $"Exception:{e.Message}");
            }
        }
    }
}
