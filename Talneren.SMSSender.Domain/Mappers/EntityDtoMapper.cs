/*
 * Holds AutoMapper mappers that convert SMPP sender-name and SMPP provider entities to and from
 * their DTOs, with one mapper per direction. All four are built once in the constructor, each from
 * its own MapperConfiguration, so each mapper knows only its single type pair. The properties have
 * public setters, so a caller can replace a mapper after construction.
 */
using AutoMapper;
using Talneren.SMSSender.Data.Model;
using Talneren.SMSSender.Domain.Base;
using Talneren.SMSSender.Domain.Dto;
using Talneren.SMSSender.Domain.Interfaces;

namespace Talneren.SMSSender.Domain.Mappers
{
    public class EntityDtoMapper : IEntityDtoMapper
    {
        public EntityDtoMapperElement SmppSenderName { get; set; }
        public EntityDtoMapperElement SmppSmsProvider { get; set; }

        public EntityDtoMapper()
        {
            InitMappers();
        }

        private void InitMappers()
        {
            SmppSenderName = new EntityDtoMapperElement
            {
                MapperFromDto = new Mapper(new MapperConfiguration(cfg =>
                {
                    cfg.CreateMap<SmppSenderNameDto, SmppSenderName>();
                })),

                MapperToDto = new Mapper(new MapperConfiguration(cfg =>
                {
                    cfg.CreateMap<SmppSenderName, SmppSenderNameDto>();
                }))
            };

            SmppSmsProvider = new EntityDtoMapperElement
            {
                MapperFromDto = new Mapper(new MapperConfiguration(cfg =>
                {
                    // The SmppSenderNames collection is skipped in both directions, so mapped
                    // providers come out with it untouched. Callers must load or set the sender
                    // names themselves.
                    cfg.CreateMap<SmppSmsProviderDto, SmppSMSProvider>()
                        .ForMember(dest => dest.SmppSenderNames,
                                   opt => opt.Ignore());
                })),

                MapperToDto = new Mapper(new MapperConfiguration(cfg =>
                {
                    cfg.CreateMap<SmppSMSProvider, SmppSmsProviderDto>()
                        .ForMember(dest => dest.SmppSenderNames,
                                   opt => opt.Ignore());
                }))
            };
        }
    }
}
