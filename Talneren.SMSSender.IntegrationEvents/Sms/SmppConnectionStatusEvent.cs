using System;
using Talneren.SMSSender.IntegrationEvents.Common.Events;

namespace Talneren.SMSSender.IntegrationEvents.Sms
{
    /// <summary>
    /// One SMPP connection log row for the CRM; Id is the log row's id.
    /// </summary>
    public class SmppConnectionStatusEvent : IntegrationEvent
    {
        public Guid ProviderId { get; set; }
        public DateTime Time { get; set; }
        public string Message { get; set; }
        public bool IsConnectionOpened { get; set; }
    }
}
