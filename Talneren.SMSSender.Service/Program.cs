/*
 * Composes and starts the SMS sender service. It registers data, repositories, the SMPP client,
 * providers, domain services, the event bus and a background publisher. Then, before serving
 * requests, it applies pending migrations, opens the active SMPP connections, builds the HTTP
 * gateways named in configuration and subscribes to incoming send events. Migrations run first, so
 * later loading reads the current schema. The bus is subscribed last, after the SMPP connections
 * and gateways are in place. The endpoints expose provider management, bulk stopping and a health
 * check.
 */
using System;
using System.Linq;
using System.Reflection;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Diagnostics.HealthChecks;
using Talneren.SMSSender.Application;
using Talneren.SMSSender.Application.Client;
using Talneren.SMSSender.Application.Services;
using Talneren.SMSSender.Data;
using Talneren.SMSSender.Data.Context;
using Talneren.SMSSender.Data.Interfaces;
using Talneren.SMSSender.Data.Model;
using Talneren.SMSSender.Data.Repositories;
using Talneren.SMSSender.Data.Repositories.Interfaces;
using Talneren.SMSSender.Domain;
using Talneren.SMSSender.Domain.Dto;
using Talneren.SMSSender.Domain.EventHandlers;
using Talneren.SMSSender.Domain.Interfaces;
using Talneren.SMSSender.Domain.Services;
using Talneren.SMSSender.HttpSender;
using Talneren.SMSSender.HttpSender.Connection;
using Talneren.SMSSender.IntegrationEvents.Common.EventHandler;
using Talneren.SMSSender.IntegrationEvents.Common.Events;
using Talneren.SMSSender.IntegrationEvents.Sms;
using Talneren.SMSSender.Provider.Mts;
using Talneren.SMSSender.Provider.Rapporto;
using Talneren.SMSSender.Provider.Zagruzka;
using Talneren.SMSSender.RabbitMQ.Client;
using Talneren.SMSSender.Service;
using Talneren.SMSSender.SmppSender;

// The migrations were made for DateTime as "timestamp without time zone".
AppContext.SetSwitch("Npgsql.EnableLegacyTimestampBehavior", true);

var builder = WebApplication.CreateBuilder(args);
var configuration = builder.Configuration;

builder.Services.AddData(options => options.UseNpgsql(configuration.GetConnectionString("SmsSender")));
// IMigrator resolves to the same scoped ApplicationContext, so migrating uses the connection that
// AddData configured.
builder.Services.AddScoped<IMigrator>(sp => sp.GetRequiredService<ApplicationContext>());
builder.Services.AddRepositories();
builder.Services.AddSmppClient();
builder.Services.AddProviders();
builder.Services.AddDomains();
builder.Services.AddEventBus(configuration, typeof(SmsEventHandler).Assembly);
builder.Services.AddSingleton<IHealthCheckServise, HealthCheckServise>();
builder.Services.AddHostedService<PublishWorker>();

var app = builder.Build();

// A short-lived scope: the context used for migrating is disposed right after.
using (var scope = app.Services.CreateScope())
{
    scope.ServiceProvider.GetRequiredService<IMigrator>().ApplyMigrations();
}

// The connections use this scope's handlers for as long as they live, so it is never disposed.
var smppScope = app.Services.CreateScope();
await smppScope.ServiceProvider.GetRequiredService<ISmppProvidersLoader>()
    .LoadActiveConnections(smppScope.ServiceProvider.GetRequiredService<IRepository<SmppSMSProvider>>());

var gatewayTypes = new[] { typeof(ZagruzkaSmsService), typeof(RapportoSmsService), typeof(MtsSmsService) };
var gateways = app.Services.GetRequiredService<ExistsHttpProvider>();
// A missing providers section gives an empty list, so no HTTP gateway is built.
foreach (var provider in configuration.Get<Providers>()?.providers ?? new())
{
    // Single throws when no gateway class, or more than one, carries a matching
    // SmsProviderAttribute name (case ignored), which stops startup on an unknown provider name.
    var type = gatewayTypes.Single(t => t.GetCustomAttribute<SmsProviderAttribute>().Name.Equals(provider.Name, StringComparison.OrdinalIgnoreCase));
    // Each gateway type needs a public constructor that takes a WebClient; every configured
    // provider gets its own gateway and its own WebClient.
    var gateway = (IHttpSmsService)Activator.CreateInstance(type, new WebClient());
    gateway.SetAuthData(provider.Login, provider.Password);
    // Keys are lower-cased, e.g. a configured name "Abc" is stored under "abc".
    gateways.Add(provider.Name.ToLower(), gateway);
}

// Only SendSmsEvent is subscribed here; through IEventHandler, each consumed event is handled in a
// fresh DI scope.
app.Services.GetRequiredService<IEventBus>().Subscribe(new SubscriptionConfig()
    .Add("SendSmsEvent", new Handler<SendSmsEvent>(app.Services.GetRequiredService<IEventHandler>())));

app.MapGet("api/ServiceProvider", (ISmppSmsProviderService service) => service.GetAll());
app.MapPost("api/ServiceProvider/create", (SmppSmsProviderDto provider, ISmppSmsProviderService service) => service.CreateConnection(provider));
app.MapPost("api/ServiceProvider/edit", (SmppSmsProviderDto provider, ISmppSmsProviderService service) => service.EditConnection(provider));
// [FromBody] makes this endpoint and the next one read a bare JSON Guid from the request body.
app.MapPost("api/ServiceProvider/delete", ([FromBody] Guid providerId, ISmppSmsProviderService service) => service.DeleteConnection(providerId));
app.MapPost("api/SmsBulk/stopbulk", ([FromBody] Guid bulkId, ISMSBulkService service) => service.StopBulk(bulkId));
// Returns 200 only when both the database and RabbitMQ checks report Healthy. Any other status,
// Degraded included, gives 503, and the body carries both statuses either way.
app.MapGet("health", async (IHealthCheckServise health, ApplicationContext context, RabbitMQEventBuses buses) =>
{
    var database = await health.CheckHealthDB(context);
    var rabbitMQ = await health.CheckHealthRabbitMQ(buses);
    var healthy = database.Status == HealthStatus.Healthy && rabbitMQ.Status == HealthStatus.Healthy;
    return Results.Json(new { database = database.Status.ToString(), rabbitMQ = rabbitMQ.Status.ToString() },
        statusCode: healthy ? StatusCodes.Status200OK : StatusCodes.Status503ServiceUnavailable);
});

// Blocks until shutdown. Hosted services such as PublishWorker start here, after migrations and
// connection loading.
app.Run();

public partial class Program
{
}
