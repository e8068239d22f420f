/*
 * Carries a dependency injection service collection behind IDataBuilder for callers to register
 * services on.
 */
using Microsoft.Extensions.DependencyInjection;
using Talneren.SMSSender.Data.Interfaces;
using System;

namespace Talneren.SMSSender.Data
{
    public class DataBuilder : IDataBuilder
    {
        public IServiceCollection Services { get; }

        public DataBuilder(IServiceCollection services)
        {
            // Rejecting null keeps Services non-null.
            Services = services ?? throw new ArgumentNullException(nameof(services));
        }
    }
}
