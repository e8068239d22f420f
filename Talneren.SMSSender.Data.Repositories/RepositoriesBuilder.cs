/*
 * Holds the service collection handed to it for later registrations.
 */
using Talneren.SMSSender.Data.Repositories.Interfaces;
using System;
using Microsoft.Extensions.DependencyInjection;

namespace Talneren.SMSSender.Data.Repositories
{
    public class RepositoriesBuilder : IRepositoriesBuilder
    {
        public IServiceCollection Services { get; }

        public RepositoriesBuilder(IServiceCollection services)
        {
            // A null collection fails here with ArgumentNullException, so Services is never null
            // afterwards.
            Services = services ?? throw new ArgumentNullException(nameof(services));
        }
    }
}
