/*
 * Exposes an IServiceCollection for registering services through a builder.
 */
using Microsoft.Extensions.DependencyInjection;

namespace Talneren.SMSSender.Domain.Interfaces
{
    public interface IDomainBuilder
    {
        IServiceCollection Services { get; }
    }
}
