/*
 * Registers the HTTP sending pieces: one provider registry for the whole container and a sender
 * created per scope.
 */
using Microsoft.Extensions.DependencyInjection;
using Talneren.SMSSender.HttpSender.Connection;
using Talneren.SMSSender.HttpSender.Interfaces;
using Talneren.SMSSender.HttpSender.Services;

namespace Talneren.SMSSender.HttpSender
{
    public static class ServiceCollectionExtensions
    {
        public static IServiceCollection AddProviders(this IServiceCollection service)
        {
            service.AddSingleton<ExistsHttpProvider>();
            // The sender is registered under its concrete type only.
            service.AddScoped<HttpSmsSenderService>();
            return service;
        }
    }
}
