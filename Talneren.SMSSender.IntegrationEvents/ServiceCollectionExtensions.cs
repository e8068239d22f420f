/*
 * Scans an assembly for concrete public classes implementing closed IIntegrationEventHandler<T>
 * interfaces, registers each as scoped, then adds one singleton IEventHandler.
 */
using Microsoft.Extensions.DependencyInjection;
using Talneren.SMSSender.IntegrationEvents.Common.EventHandler;
using Talneren.SMSSender.IntegrationEvents.Common.Events;
using System.Linq;
using System.Reflection;

namespace Talneren.SMSSender.IntegrationEvents
{
    public static class ServiceCollectionExtensions
    {
        public static void AddEventHandlers(this IServiceCollection services, Assembly assembly)
        {
            // Only exported, non-abstract classes qualify, so abstract base handlers are skipped.
            foreach (var type in assembly.ExportedTypes.Select(t => t.GetTypeInfo()).Where(t => t.IsClass && !t.IsAbstract))
            {
                foreach (var @interface in type.ImplementedInterfaces.Select(i => i.GetTypeInfo()).ToArray()
                    .Where(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IIntegrationEventHandler<>)))
                {
                    // A class implementing two event interfaces gets two registrations, one per
                    // closed interface.
                    services.AddScoped(@interface.AsType(), type.AsType());
                }
            }

            services.AddSingleton<IEventHandler, IntegrationEventHandler>();
        }
    }
}
