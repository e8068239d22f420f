/*
 * Implements both probes synchronously and wraps each verdict in an already completed task: the
 * database probe runs a trivial query, and the RabbitMQ probe requires three named buses to report
 * connected.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Diagnostics.HealthChecks;
using Talneren.SMSSender.Data.Context;
using Talneren.SMSSender.Domain.Interfaces;
using Talneren.SMSSender.RabbitMQ.Client;
using System.Threading.Tasks;

namespace Talneren.SMSSender.Domain.Services
{
    public class HealthCheckServise : IHealthCheckServise
    {
        public Task<HealthCheckResult> CheckHealthDB(ApplicationContext context)
        {
            try
            {
                // Any exception from this round trip, whatever its cause, lands in the catch and
                // yields Unhealthy.
                context.Database.ExecuteSqlRaw("select 1");
                return Task.FromResult(HealthCheckResult.Healthy());
            }
            catch
            {
                return Task.FromResult(HealthCheckResult.Unhealthy("NotConnected"));
            }
        }

        public Task<HealthCheckResult> CheckHealthRabbitMQ(RabbitMQEventBuses buses)
        {
            var smsStatusChangedBus = buses.GetEventBus("SmsStatusChanged");
            var smsBus = buses.GetEventBus("Sms");
            var providerStatusChangedBus = buses.GetEventBus("ProviderStatusChanged");

            // All three must be connected; one disconnected bus makes the whole check Unhealthy,
            // with the same message the database probe uses.
            if (smsStatusChangedBus.IsConnected && smsBus.IsConnected && providerStatusChangedBus.IsConnected)
            {
                return Task.FromResult(HealthCheckResult.Healthy());
            }
            return Task.FromResult(HealthCheckResult.Unhealthy("NotConnected"));
        }
    }
}
