/*
 * Base lookup row: Guid Id from IEntity plus a nullable Name.
 */
using Talneren.SMSSender.Data.Interfaces;
using System;

namespace Talneren.SMSSender.Data.Base
{
    public class LookupBase : IEntity
    {
        public Guid Id { get; set; }
        public string? Name { get; set; }
    }
}
