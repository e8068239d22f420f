using System;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Talneren.SMSSender.Domain.Interfaces;

namespace Talneren.SMSSender.Service
{
    /// <summary>
    /// Every few seconds, in a scope of its own, publishes new provider connection logs and changed
    /// message statuses to the CRM.
    /// </summary>
    public class PublishWorker : BackgroundService
    {
        private readonly IServiceProvider _serviceProvider;

        public PublishWorker(IServiceProvider serviceProvider)
        {
            _serviceProvider = serviceProvider;
        }

        protected override async Task ExecuteAsync(CancellationToken stoppingToken)
        {
            while (!stoppingToken.IsCancellationRequested)
            {
                using (var scope = _serviceProvider.CreateScope())
                {
                    var publisher = scope.ServiceProvider.GetRequiredService<IPublishToCreatioService>();
                    await publisher.PublishProviderLog();
                    await publisher.PublishSmsInfo();
                }

                await Task.Delay(TimeSpan.FromSeconds(3), stoppingToken);
            }
        }
    }
}
