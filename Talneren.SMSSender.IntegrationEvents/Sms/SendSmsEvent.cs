using System;
using Talneren.SMSSender.IntegrationEvents.Common.Events;
using Talneren.SMSSender.IntegrationEvents.Viber;

namespace Talneren.SMSSender.IntegrationEvents.Sms
{
    /// <summary>
    /// A send request from the CRM. Its members are mapped by name onto the stored SMSMessage.
    /// </summary>
    public class SendSmsEvent : IntegrationEvent
    {
        public string Phone { get; set; }
        public string MessageText { get; set; }
        public string SourceAddress { get; set; }
        public Guid? BulkId { get; set; }
        public Guid? SmppSMSProviderId { get; set; }
        public Guid? SmsSenderProtocolId { get; set; }
        public string HttpProviderName { get; set; }
        public bool SendToViber { get; set; }
        public ViberSettings ViberSettings { get; set; }
    }
}
