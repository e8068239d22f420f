/*
 * Carries the settings of one SMPP SMS provider: host, credentials, throttling, its sender names
 * and identifiers of protocol options.
 */
using System;
using System.Collections.Generic;

namespace Talneren.SMSSender.Domain.Dto
{
    public class SmppSmsProviderDto
    {
        public Guid Id { get; set; }
        public bool Active { get; set; }
        public string Host { get; set; }
        public string Login { get; set; }
        public string Name { get; set; }
        public string Password { get; set; }
        public int Port { get; set; }
        /// <summary>
        /// SmppNPIId, SmppTONId, SmppVersionId and SmsEncodingId are Guid keys that
        /// SmppConnectionPropertiesMapper looks up in SmsConstants collections.
        /// </summary>
        public Guid SmppNPIId { get; set; }        
        public Guid SmppTONId { get; set; }        
        public Guid SmppVersionId { get; set; }
        /// <summary>
        /// Becomes MaxSpeed on the SMPP connection properties.
        /// </summary>
        public int Throttling { get; set; }
        public Guid SmsEncodingId { get; set; }
        public List<SmppSenderNameDto> SmppSenderNames { get; set; }
    }
}
