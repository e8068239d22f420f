/*
 * Registers the domain layer's services with the dependency injection container and returns a
 * builder that wraps the same collection. Repository-backed services and the unit of work are
 * scoped, so each scope shares one unit of work. The mappers are singletons shared by every scope.
 * The SMPP and HTTP callback handlers, the callback service, the provider loader, the bulk service
 * and the Viber status updater are transient, so each resolution builds a new instance.
 */
using Microsoft.Extensions.DependencyInjection;
using Talneren.SMSSender.Data.Repositories.Interfaces;
using Talneren.SMSSender.Data.Repositories.Services;
using Talneren.SMSSender.Domain.Interfaces;
using Talneren.SMSSender.Domain.Mappers;
using Talneren.SMSSender.Domain.Services;
using Talneren.SMSSender.HttpSender.Interfaces;
using Talneren.SMSSender.HttpSender.Services;
using Talneren.SMSSender.SmppSender.Core.Handlers;
using Talneren.SMSSender.SmppSender.Interfaces;
using Talneren.SMSSender.Domain.SmppHandlers;
using Talneren.SMSSender.HttpSender.Handlers;
using Talneren.SMSSender.Domain.HttpHandlers;

namespace Talneren.SMSSender.Domain
{
    public static class ServiceCollectionExtensions
    {
        /// <summary>
        /// Only wraps the collection in a DomainBuilder and registers nothing itself, so AddDomains
        /// calls it first and then adds to builder.Services.
        /// </summary>
        public static IDomainBuilder AddDomainBuilder(this IServiceCollection services)
        {
            return new DomainBuilder(services);
        }

        public static IDomainBuilder AddDomains(this IServiceCollection services)
        {
            IDomainBuilder builder = services.AddDomainBuilder();

            // SMS Services
            builder.Services.AddScoped<ISmppSmsProviderService, SmppSmsProviderService>();
            builder.Services.AddScoped<IHttpSmsSenderService, HttpSmsSenderService>();
            builder.Services.AddScoped<ISMSService, SMSService>();
            builder.Services.AddScoped<IUnitOfWork, UnitOfWork>();
            builder.Services.AddScoped<IPublishToCreatioService, PublishToCreatioService>();
            // These mappers are built once and reused by every scope.
            // SmppConnectionPropertiesMapper below is registered by its concrete type, so
            // consumers request that class itself.
            builder.Services.AddSingleton<IEntityDtoMapper, EntityDtoMapper>();
            builder.Services.AddSingleton<IEntityEventMapper, EntityEventMapper>();

            //Smpp handlers
            builder.Services.AddTransient<IConnectionStateChangeHandler, ConnectionStateChangeHandler>();
            // The provider loader receives one instance of each SMPP handler and attaches it to
            // every connection it builds, so those instances live as long as the connections.
            builder.Services.AddTransient<IDeliveryHandler, DeliveryHandler>();
            builder.Services.AddTransient<IReadHandler, ReadHandler>();
            // The namespace prefix binds these two registrations to the SmppSender.Core.Handlers
            // interfaces, which are the ones SmppConnection takes.
            builder.Services.AddTransient<SmppSender.Core.Handlers.ISendingErrorHandler, SendingErrorHandler>();
            builder.Services.AddTransient<SmppSender.Core.Handlers.ISuccessSentHandler, SuccessSentHandler>();

            //Http handlers
            builder.Services.AddTransient<IHttpSendingErrorHandler, HttpSendingErrorHandler>();
            builder.Services.AddTransient<IHttpSuccessSentHandler, HttpSuccessSentHandler>();

            //Sms callback
            builder.Services.AddTransient<ISMSCallbackService, SMSCallbackService>();

            //Smpp mapper
            builder.Services.AddSingleton<SmppConnectionPropertiesMapper>();

            //Smpp provider loader
            builder.Services.AddTransient<ISmppProvidersLoader, SmppProvidersLoader>();

            builder.Services.AddTransient<ISMSBulkService, SMSBulkService>();

            //Viber Status
            builder.Services.AddTransient<IViberMessageStatusUpdater, ViberMessageStatusUpdater>();

            // The builder is returned so callers can chain further registrations onto the same
            // collection.
            return builder;
        }
    }
}
