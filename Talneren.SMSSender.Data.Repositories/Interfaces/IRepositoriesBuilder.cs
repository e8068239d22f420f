/*
 * Exposes the service collection that repository registrations are added to.
 */
using Microsoft.Extensions.DependencyInjection;

namespace Talneren.SMSSender.Data.Repositories.Interfaces
{
    public interface IRepositoriesBuilder
    {
        IServiceCollection Services { get; }
    }
}
