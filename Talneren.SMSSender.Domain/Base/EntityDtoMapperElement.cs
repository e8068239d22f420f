/*
 * Pairs two AutoMapper instances, one mapping from a DTO and one mapping to it.
 */
using AutoMapper;

namespace Talneren.SMSSender.Domain.Base
{
    public class EntityDtoMapperElement
    {
        public Mapper MapperFromDto { get; set; }
        public Mapper MapperToDto { get; set; }
        
    }
}
