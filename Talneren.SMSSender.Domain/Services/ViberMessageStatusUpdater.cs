/*
 * Sets the outcome of a Viber send on the stored SMSMessage row, found by its Id. It records
 * either Sent with a sent date, or NotDelivered with the provider's error text. SMSService calls
 * one of the two right after the Viber send, so the row already exists; if none matches, nothing
 * is changed. Each change is saved at once through the shared unit of work.
 */
using Talneren.SMSSender.Data.Model;
using Talneren.SMSSender.Data.Repositories.Interfaces;
using Talneren.SMSSender.Domain.Interfaces;
using System;
using System.Threading.Tasks;
using static Talneren.SMSSender.Constants.SmsConstants;
using SmsStatus = Talneren.SMSSender.Constants.SmsConstants.SmsStatus;

namespace Talneren.SMSSender.Domain.Services
{
    public class ViberMessageStatusUpdater : IViberMessageStatusUpdater
    {
        private readonly IRepository<SMSMessage> _smsRepository;
        private readonly IUnitOfWork _unitOfWork;
        private readonly NLog.Logger _log;
        public ViberMessageStatusUpdater(IRepository<SMSMessage> smsRepository, IUnitOfWork unitOfWork)
        {
            _log = NLog.LogManager.GetCurrentClassLogger();
            _smsRepository = smsRepository;
            _unitOfWork = unitOfWork;
        }
        public async Task SetViberMessageError(Guid messageId, string errorMessage)
        {
            // There is no try block here, so lookup or save failures reach the caller.
            // SetViberMessageSent, by contrast, logs and swallows them.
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

        public async Task SetViberMessageSent(Guid messageId)
        {
            try
            {
                var message = await _smsRepository.GetItemByFilterAsync(sms => sms.Id == messageId);

                if (message != null)
                {
                    // SentDate and LastUpdatedTime come from two separate UtcNow reads, so they
                    // can differ slightly.
                    message.SentDate = DateTime.UtcNow;
                    message.SmsStatusId = SmsStatus.Sent;
                    message.LastUpdatedTime = DateTime.UtcNow;
                    _smsRepository.Update(message);
                    await _unitOfWork.SaveAsync();
                }
            }
            catch (Exception e)
            {
                _log.Error("Sending SMS to creatio failed: " + "\n" + $"Exception:{e.Message}");
            }
        }
    }
}
