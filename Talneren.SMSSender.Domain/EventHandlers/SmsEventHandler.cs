/*
 * Handles a SendSmsEvent by passing it to ISMSService.CreateSms and blocking until that task
 * completes.
 */
using Talneren.SMSSender.Domain.Interfaces;
using Talneren.SMSSender.IntegrationEvents.Sms;
using Talneren.SMSSender.IntegrationEvents.Common.Events;

namespace Talneren.SMSSender.Domain.EventHandlers
{
    public class SmsEventHandler : IIntegrationEventHandler<SendSmsEvent>
    {
        readonly ISMSService _smsService;
        public SmsEventHandler(ISMSService smsService)
        {
            _smsService = smsService;
        }
        public void Handle(SendSmsEvent @event)
        {
            // Wait blocks the thread because Handle is synchronous, and a failed task surfaces
            // here as an AggregateException.
            _smsService.CreateSms(@event).Wait();
        }
    }
}
