/*
 * Sends one SMS per incoming send event: each call reads the service login and password from
 * configuration, wraps the event's id, phone and text in an SmsInfo stamped with local time, and
 * passes both to the SMS service.
 */
using Microsoft.Extensions.Configuration;
using Talneren.SMSSender.Application;
using Talneren.SMSSender.Application.Services;
using Talneren.SMSSender.Domain.Interfaces;
using Talneren.SMSSender.IntegrationEvents.Sms;
using System;

namespace Talneren.SMSSender.Domain.Services
{
    public class SmsHttpSenderService : ISmsHttpSenderService
    {
        private readonly ISmsService _smsService;
        private readonly IConfiguration _configuration;

        public SmsHttpSenderService(ISmsService smsService, IConfiguration configuration)
        {
            _smsService = smsService;
            _configuration = configuration;
        }

        public void SendMessage(SendSmsEvent sendSmsEvent)
        {
            string login = _configuration["SERVICE_LOGIN"];
            string password = _configuration["SERVICE_PASSWORD"];
            var smsInfo = new SmsInfo(sendSmsEvent.Id, sendSmsEvent.Phone, sendSmsEvent.MessageText, DateTime.Now);
            var smsResult = _smsService.SendSms(login, password, smsInfo);
            // The returned result is recorded on the local SmsInfo, and nothing is returned to the
            // caller.
            smsInfo.SetResult(smsResult);
        }
    }
}
