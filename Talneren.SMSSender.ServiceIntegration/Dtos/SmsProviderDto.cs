/*
 * Describes an SMS provider record exchanged as JSON with the provider endpoints of
 * ProviderServices. It holds connection details, credentials and references to related records by
 * Guid.
 */
using System;
using System.Collections.Generic;

namespace Talneren.SMSSender.ServiceIntegration.Dtos
{
    public class SmsProviderDto
    {
        public Guid Id { get; set; }
        public bool? Active { get; set; }
        public string Host { get; set; }
        public string Login { get; set; }
        public string Name { get; set; }
        public string Password { get; set; }
        public int Port { get; set; }
        public Guid? SmppNPIId { get; set; }
        public Guid? SmppTONId { get; set; }
        public Guid? SmppVersionId { get; set; }
        public int? Throttling { get; set; }
        public Guid? SmsEncodingId { get; set; }
        public Guid RestProviderCompanyId { get; set; }
        /// <summary>
        /// Sent and received as a nested JSON array. It stays null when the incoming JSON omits it.
        /// </summary>
        public List<SmppSenderNameDto> SmppSenderNames { get; set; }
        public Guid? ProtocolId { get; set; }

        public string NotifyUrl { get; set; }
    }
}
