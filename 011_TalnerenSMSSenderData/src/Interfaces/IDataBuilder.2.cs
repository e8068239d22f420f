using Microsoft.Extensions.DependencyInjection;

namespace Talneren.SMSSender.Data.Interfaces
{
    /// <summary>
    /// Exposes the service collection so data registrations can be chained.
    /// </summary>
    public interface IDataBuilder
    {
        IServiceCollection Services { get; }
    }
}
