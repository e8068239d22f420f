/*
 * Holds two AutoMapper instances for converting to and from integration events.
 */
using AutoMapper;

namespace Talneren.SMSSender.Domain.Base
{
    public class EntityEventMapperElement
    {
        public Mapper MapperFromEvent { get; set; }
        public Mapper MapperToEvent { get; set; }      
    }
}
