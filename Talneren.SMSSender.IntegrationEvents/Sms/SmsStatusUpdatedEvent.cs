using System;
using Talneren.SMSSender.IntegrationEvents.Common.Events;

namespace Talneren.SMSSender.IntegrationEvents.Sms
{
    /// <summary>
    /// A message's new status for the CRM; Id is the message's id.
    /// </summary>
    public class SmsStatusUpdatedEvent : IntegrationEvent
    {
        public Guid SmsStatusId { get; set; }
        public string ProviderMessageId { get; set; }
        public string ErrorMessage { get; set; }
    }
}
