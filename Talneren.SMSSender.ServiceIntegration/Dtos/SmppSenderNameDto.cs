/*
 * Carries a sender name's identifier and its text as a transport object.
 */
using System;

namespace Talneren.SMSSender.ServiceIntegration.Dtos
{
    public class SmppSenderNameDto
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
    }
}
