/*
 * Holds DTO mapper pairs for SMPP sender names and SMPP SMS providers.
 */
using Talneren.SMSSender.Domain.Base;

namespace Talneren.SMSSender.Domain.Interfaces
{
    public interface IEntityDtoMapper
    {
        EntityDtoMapperElement SmppSenderName { get; set; }
        EntityDtoMapperElement SmppSmsProvider { get; set; }
    }
}
