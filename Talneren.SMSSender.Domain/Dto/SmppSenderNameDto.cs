/*
 * Carries one sender name, with its identifier, for an SMPP provider.
 */
using System;

namespace Talneren.SMSSender.Domain.Dto
{
    public class SmppSenderNameDto
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        
    }
}
