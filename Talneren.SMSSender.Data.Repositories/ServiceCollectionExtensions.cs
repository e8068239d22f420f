/*
 * Wires a Repository implementation for each of ten data model entities into the dependency
 * injection container. AddRepositories first creates a builder from the collection, then registers
 * through that builder's Services and returns the builder so callers can chain further setup.
 */
using Microsoft.Extensions.DependencyInjection;
using Talneren.SMSSender.Data.Interfaces;
using Talneren.SMSSender.Data.Model;
using Talneren.SMSSender.Data.Repositories.Interfaces;
using Talneren.SMSSender.Data.Repositories.Services;

namespace Talneren.SMSSender.Data.Repositories
{
    public static class ServiceCollectionExtensions
    {
        /// <summary>
        /// Only wraps the collection in a DataBuilder and registers nothing itself.
        /// </summary>
        public static IDataBuilder AddRepositoriesBuilder(this IServiceCollection services)
        {
            return new DataBuilder(services);
        }

        public static IDataBuilder AddRepositories(this IServiceCollection services)
        {
            var repositoryBuilder = services.AddRepositoriesBuilder();

            // Scoped lifetime gives one repository instance per scope, reused by everything
            // resolved in that scope.
            repositoryBuilder.Services.AddScoped<IRepository<SendingChannel>, Repository<SendingChannel>>();
            repositoryBuilder.Services.AddScoped<IRepository<SmppNPI>, Repository<SmppNPI>>();
            repositoryBuilder.Services.AddScoped<IRepository<SmppSenderName>, Repository<SmppSenderName>>();
            // SmppSMSProvider alone is transient, so each resolution builds a new repository,
            // while the other nine entities are scoped.
            repositoryBuilder.Services.AddTransient<IRepository<SmppSMSProvider>, Repository<SmppSMSProvider>>();
            repositoryBuilder.Services.AddScoped<IRepository<SmppSmsProviderLog>, Repository<SmppSmsProviderLog>>();
            repositoryBuilder.Services.AddScoped<IRepository<SmppTON>, Repository<SmppTON>>();
            repositoryBuilder.Services.AddScoped<IRepository<SmppVersion>, Repository<SmppVersion>>();
            repositoryBuilder.Services.AddScoped<IRepository<SmsEncoding>, Repository<SmsEncoding>>();
            repositoryBuilder.Services.AddScoped<IRepository<SMSMessage>, Repository<SMSMessage>>();
            repositoryBuilder.Services.AddScoped<IRepository<SmsStatus>, Repository<SmsStatus>>();

            return repositoryBuilder;
        }
    }
}
