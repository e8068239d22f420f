/*
 * Builds two AutoMapper mappers that turn SMPP provider settings into SmppConnectionProperties,
 * one from SmppSmsProviderDto and one from the SmppSMSProvider entity. Both follow the same rules.
 * Host, port and password copy straight over, Login becomes SystemId and Throttling becomes
 * MaxSpeed. The four option ids are resolved through SmsConstants lookups. Each mapper gets its
 * own configuration, built once in the constructor, so callers only need to call Map on the field
 * that matches their source type.
 */
using Talneren.SMSSender.Constants;
using Talneren.SMSSender.Data.Model;
using Talneren.SMSSender.Domain.Dto;
using Talneren.SMSSender.SmppSender.Connection;
using System;
using System.Text;
using AutoMapper;

namespace Talneren.SMSSender.Domain.Mappers
{
    public class SmppConnectionPropertiesMapper
    {
        public Mapper FromDtoMapper;
        public Mapper FromEntityMapper;
        public SmppConnectionPropertiesMapper()
        {
            FromDtoMapper = new Mapper(new MapperConfiguration(cfg =>
            {
                // SMPP binds with a system id, so Login fills SystemId, while Version, Npi, Ton
                // and Encoding are read from SmsConstants lookups keyed by the DTO's Guid ids.
                cfg.CreateMap<SmppSmsProviderDto, SmppConnectionProperties>()
                .ForMember(dest => dest.Host, opt => opt.MapFrom(src => src.Host))
                .ForMember(dest => dest.Port, opt => opt.MapFrom(src => src.Port))
                .ForMember(dest => dest.SystemId, opt => opt.MapFrom(src => src.Login))
                .ForMember(dest => dest.Password, opt => opt.MapFrom(src => src.Password))
                .ForMember(dest => dest.MaxSpeed, opt => opt.MapFrom(src => src.Throttling))
                .ForMember(dest => dest.Version, opt => opt.MapFrom(src => SmsConstants.Versions[src.SmppVersionId]))
                .ForMember(dest => dest.Npi, opt => opt.MapFrom(src => SmsConstants.Npis[src.SmppNPIId]))
                .ForMember(dest => dest.Ton, opt => opt.MapFrom(src => SmsConstants.Tons[src.SmppTONId]))
                .ForMember(dest => dest.Encoding, opt => opt.MapFrom(src => SmsConstants.Encodings[src.SmsEncodingId]));
            }));
            // Repeats the DTO rules for the SmppSMSProvider entity, so keep both maps aligned.
            // That way a provider gives the same connection properties whether it arrives as a DTO
            // or as an entity.
            FromEntityMapper = new Mapper(new MapperConfiguration(cfg =>
            {
                cfg.CreateMap<SmppSMSProvider, SmppConnectionProperties>()
                .ForMember(dest => dest.Host, opt => opt.MapFrom(src => src.Host))
                .ForMember(dest => dest.Port, opt => opt.MapFrom(src => src.Port))
                .ForMember(dest => dest.SystemId, opt => opt.MapFrom(src => src.Login))
                .ForMember(dest => dest.Password, opt => opt.MapFrom(src => src.Password))
                .ForMember(dest => dest.MaxSpeed, opt => opt.MapFrom(src => src.Throttling))
                .ForMember(dest => dest.Version, opt => opt.MapFrom(src => SmsConstants.Versions[src.SmppVersionId]))
                .ForMember(dest => dest.Npi, opt => opt.MapFrom(src => SmsConstants.Npis[src.SmppNPIId]))
                .ForMember(dest => dest.Ton, opt => opt.MapFrom(src => SmsConstants.Tons[src.SmppTONId]))
                .ForMember(dest => dest.Encoding, opt => opt.MapFrom(src => SmsConstants.Encodings[src.SmsEncodingId]));
            }));
        }
    }
}
