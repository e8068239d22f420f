/*
 * Exercises the REST API through the ProviderServices client. One test follows a provider's whole
 * life from creation to deletion, checking the database, the provider log rows and the SMSC
 * process's output. Others cover the bearer token header, the /health route, and recovery after
 * the database refuses connections.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;
using Talneren.SMSSender.Data.Model;
using Talneren.SMSSender.ServiceIntegration.Services;
using Talneren.SMSSender.SmppSender.Connection;
using Xunit;

namespace Talneren.SMSSender.Tests
{
    /// <summary>
    /// Managing the SMPP providers through the REST API, driven by ServiceIntegration's client as the CRM
    /// drives it, and the health route.
    /// </summary>
    [Collection("Service")]
    public class ServiceApiTests
    {
        private readonly ServiceFixture _service;
        private readonly ProviderServices _providers = new ProviderServices(ServiceFixture.ServiceAddress);

        public ServiceApiTests(ServiceFixture service)
        {
            _service = service;
        }

        [Fact]
        public async Task ProviderIsCreatedListedEditedAndDeletedWithItsConnection()
        {
            var provider = ServiceFixture.Provider();
            await _providers.AddSmsProvider(provider);
            // The log must read exactly Connecting then Connected; any other sequence, such as a
            // failed bind, makes the wait time out.
            ServiceFixture.WaitFor(() => _service.Logs(provider.Id).SequenceEqual(new[] { "Connecting", "Connected" }), "the connection to open");

            var listed = (await _providers.GetSmsProviders()).Single(p => p.Id == provider.Id);
            Assert.Equal(("talneren", 2785, (bool?)true), (listed.Login, listed.Port, listed.Active));

            provider.Name = "Renamed";
            await _providers.EditSmsProvider(provider);
            using (var db = _service.Db())
                Assert.Equal("Renamed", db.SmppSMSProviders.Single(p => p.Id == provider.Id).Name);
            // Editing an active provider closes and reopens its connection, which appends Closed,
            // Connecting, Connected to the log.
            ServiceFixture.WaitFor(() => _service.Logs(provider.Id).SequenceEqual(
                new[] { "Connecting", "Connected", "Closed", "Connecting", "Connected" }), "the connection to reopen");

            // Counted before the delete, since earlier tests may already have sent unbinds; only a
            // rise shows that this deletion closed its connection.
            var unbinds = _service.SmscLog.Count(l => l == "unbind");
            await _providers.DeleteSmsProvider(provider.Id);
            using (var db = _service.Db())
                Assert.False(db.SmppSMSProviders.Any(p => p.Id == provider.Id));
            // The registry of open connections must no longer hold the provider as soon as the
            // delete call returns.
            Assert.Null(_service.Services.GetRequiredService<ActiveSmppConnections>().Get(provider.Id));
            ServiceFixture.WaitFor(() => _service.SmscLog.Count(l => l == "unbind") > unbinds, "the connection to close");
        }

        [Fact]
        public async Task SenderNameSavedWithItsProviderIsAmongTheProvidersSenderNames()
        {
            var provider = ServiceFixture.Provider();
            // Inactive, so no connection opens and only the saved rows are under test.
            provider.Active = false;
            await _providers.AddSmsProvider(provider);
            using (var db = _service.Db())
            {
                db.SmppSenderName.Add(new SmppSenderName { Id = Guid.NewGuid(), Name = "Talneren", Provider = db.SmppSMSProviders.Single(p => p.Id == provider.Id) });
                db.SaveChanges();
            }
            // A second context, so the sender name is read back from the database through Include
            // rather than from the first context's tracked entities.
            using (var db = _service.Db())
                Assert.Equal("Talneren", db.SmppSMSProviders.Include(p => p.SmppSenderNames).Single(p => p.Id == provider.Id).SmppSenderNames.Single().Name);
        }

        [Fact]
        public async Task RequestsCarryTheTokenTheClientWasGiven()
        {
            // A bare listener on its own port takes the client's request, so its headers can be
            // read directly. Closing the response lets the client's call return.
            using var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:5189/");
            listener.Start();
            var received = listener.GetContextAsync();
            // The client blocks until it has the reply, so it runs on a thread of its own.
            var sent = Task.Run(() => new ProviderServices("http://127.0.0.1:5189", "crm-token").AddSmsProvider(ServiceFixture.Provider()));

            var context = await received;
            context.Response.Close();
            await sent;
            Assert.Equal("Bearer crm-token", context.Request.Headers["Authorization"]);
        }

        [Fact]
        public async Task HealthAnswersFromTheDatabaseAndRabbitMQChecks()
        {
            using var client = new HttpClient();
            var response = await client.GetAsync(ServiceFixture.ServiceAddress + "/health");
            var body = JObject.Parse(await response.Content.ReadAsStringAsync());
            Assert.True(response.IsSuccessStatusCode);
            Assert.Equal(("Healthy", "Healthy"), ((string)body["database"], (string)body["rabbitMQ"]));
        }

        [Fact]
        public async Task WhileTheDatabaseIsAwayHealthIsUnhealthyAndAfterwardsStatusesStillReachTheCrm()
        {
            using var client = new HttpClient();
            HttpResponseMessage response;
            // The finally block reopens the database even if the health call throws, so later
            // tests still have it.
            _service.AllowDatabaseConnections(false);
            try
            {
                // Longer than a publish round, so that one round fails.
                Thread.Sleep(4000);
                response = await client.GetAsync(ServiceFixture.ServiceAddress + "/health");
            }
            finally
            {
                _service.AllowDatabaseConnections(true);
            }
            var body = JObject.Parse(await response.Content.ReadAsStringAsync());
            // The reply is read after reopening, but it was taken while connections were refused:
            // a 503 with database reported Unhealthy.
            Assert.Equal((503, "Unhealthy"), ((int)response.StatusCode, (string)body["database"]));

            var sms = HttpSendingTests.Sms("Rapporto");
            _service.Publish(sms);
            // A status event for a send published after recovery shows that the service's
            // publishing resumed once the database came back.
            ServiceFixture.WaitFor(() => _service.Published.Any(p => p.RoutingKey == "SmsStatusUpdatedEvent" && p.Body.Contains(sms.Id.ToString())),
                "the status to reach the CRM");
        }
    }
}
