/*
 * Holds the service collection it is given for later registrations; a null collection throws at
 * construction rather than at first use.
 */
using Microsoft.Extensions.DependencyInjection;
using Talneren.SMSSender.Domain.Interfaces;
using System;

namespace Talneren.SMSSender.Domain
{
    public class DomainBuilder : IDomainBuilder
    {
        public IServiceCollection Services { get; }

        public DomainBuilder(IServiceCollection services)
        {
            Services = services ?? throw new ArgumentNullException(nameof(services));
        }
    }
}
