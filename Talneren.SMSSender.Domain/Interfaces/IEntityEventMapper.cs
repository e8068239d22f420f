/*
 * Holds event mapper pairs for SMS messages, SMS status updates and SMPP connection status
 * updates, each with settable from-event and to-event mappers.
 */
using AutoMapper;
using Talneren.SMSSender.IntegrationEvents.Common.Events;
using Talneren.SMSSender.Domain.Base;

namespace Talneren.SMSSender.Domain.Interfaces
{
    public interface IEntityEventMapper
    {
        EntityEventMapperElement SmsMessage { get; set; }
        EntityEventMapperElement SmsStatusUpdated { get; set; }
        EntityEventMapperElement SmppConnectionStatusUpdated { get; set; }
    }
}
