/*
 * Holds AutoMapper mappers that turn SMS integration events into data entities and back. Send
 * requests and status updates both map onto SMSMessage, and connection-status events map onto
 * SmppSmsProviderLog. Each direction gets its own MapperConfiguration, built once in the
 * constructor, so a mapper can only map the one pair it was configured for.
 */
using AutoMapper;
using Talneren.SMSSender.Data.Model;
using Talneren.SMSSender.Domain.Base;
using Talneren.SMSSender.Domain.Interfaces;
using Talneren.SMSSender.IntegrationEvents.Sms;

namespace Talneren.SMSSender.Domain.Mappers
{
    public class EntityEventMapper : IEntityEventMapper
    {
        public EntityEventMapperElement SmsMessage { get; set; }
        public EntityEventMapperElement SmsStatusUpdated { get; set; }
        public EntityEventMapperElement SmppConnectionStatusUpdated { get; set; }

        public EntityEventMapper()
        {
            InitMappers();
        }

        private void InitMappers()
        {
            SmsMessage = new EntityEventMapperElement
            {
                MapperFromEvent = new Mapper(new MapperConfiguration(cfg =>
                {
                    // No member rules are given, so only same-named members are copied. SMSService
                    // relies on the event's Id landing on the entity's Id, because later status
                    // updates look the saved record up by that Id.
                    cfg.CreateMap<SendSmsEvent, SMSMessage>();
                })),

                MapperToEvent = new Mapper(new MapperConfiguration(cfg =>
                {
                    cfg.CreateMap<SMSMessage, SendSmsEvent>();
                }))
            };

            SmsStatusUpdated = new EntityEventMapperElement
            {
                MapperFromEvent = new Mapper(new MapperConfiguration(cfg =>
                {
                    // This shares the SMSMessage entity with send requests, so mapping an event
                    // into an existing message overwrites every same-named member, not only the
                    // status.
                    cfg.CreateMap<SmsStatusUpdatedEvent, SMSMessage>();
                })),

                MapperToEvent = new Mapper(new MapperConfiguration(cfg =>
                {
                    cfg.CreateMap<SMSMessage, SmsStatusUpdatedEvent>();
                }))
            };
            
            SmppConnectionStatusUpdated = new EntityEventMapperElement
            {
                MapperFromEvent = new Mapper(new MapperConfiguration(cfg =>
                {
                    cfg.CreateMap<SmppConnectionStatusEvent, SmppSmsProviderLog>();
                })),

                MapperToEvent = new Mapper(new MapperConfiguration(cfg =>
                {
                    cfg.CreateMap<SmppSmsProviderLog, SmppConnectionStatusEvent>();
                }))
            };

        }
    }
}
