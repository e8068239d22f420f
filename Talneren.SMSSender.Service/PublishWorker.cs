using System;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Talneren.SMSSender.Domain.Interfaces;

namespace Talneren.SMSSender.Service
{
    /// <summary>
    /// Every few seconds, in a scope of its own, publishes new provider connection logs and changed
    /// message statuses to the CRM. A round that fails is logged, and the next round goes on.
    /// </summary>
    public class PublishWorker : BackgroundService
    {
        private readonly IServiceProvider _serviceProvider;
        private readonly ILogger<PublishWorker> _logger;

        public PublishWorker(IServiceProvider serviceProvider, ILogger<PublishWorker> logger)
        {
            _serviceProvider = serviceProvider;
            _logger = logger;
        }

        protected override async Task ExecuteAsync(CancellationToken stoppingToken)
        {
            while (!stoppingToken.IsCancellationRequested)
            {
                try
                {
                    using (var scope = _serviceProvider.CreateScope())
                    {
                        var publisher = scope.ServiceProvider.GetRequiredService<IPublishToCreatioService>();
                        await publisher.PublishProviderLog();
                        await publisher.PublishSmsInfo();
                    }
                }
                catch (Exception e)
                {
                    _logger.LogError(e, "Publishing to the CRM failed");
                }

                await Task.Delay(TimeSpan.FromSeconds(3), stoppingToken);
            }
        }
    }
}
