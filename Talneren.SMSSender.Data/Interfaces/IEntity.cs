/*
 * Gives every implementing entity a settable Guid Id key.
 */
using System;

namespace Talneren.SMSSender.Data.Interfaces
{
    public interface IEntity
    {
        Guid Id { get; set; }
    }
}
