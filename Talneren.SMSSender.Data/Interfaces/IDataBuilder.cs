/*
 * Contract exposing one getter-only service collection for adding registrations.
 */
using Microsoft.Extensions.DependencyInjection;

namespace Talneren.SMSSender.Data.Interfaces
{
    public interface IDataBuilder
    {
        IServiceCollection Services { get; }
    }
}
