/*
 * Declares two health probes, one for a database context and one for a RabbitMQ bus collection,
 * each yielding a HealthCheckResult.
 */
using Microsoft.Extensions.Diagnostics.HealthChecks;
using Talneren.SMSSender.Data.Context;
using Talneren.SMSSender.RabbitMQ.Client;
using System.Threading.Tasks;

namespace Talneren.SMSSender.Domain.Interfaces
{
    public interface IHealthCheckServise
    {
        Task<HealthCheckResult> CheckHealthDB(ApplicationContext context);
        Task<HealthCheckResult> CheckHealthRabbitMQ(RabbitMQEventBuses buses);
    }
}
