/*
 * Integration tests that drive the running service through its provider and bulk HTTP clients and
 * its message bus, then poll the SMSC log, the published events and the database until an expected
 * state appears. The tests share one running service through the "Service" collection, and each
 * test registers its own provider from ServiceFixture.Provider. The SMPP tests await
 * ConnectedProvider first, so they publish only after the connection log reads Connected. Message
 * opens a new context on every call, so each poll reads the current row.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Talneren.SMSSender.Constants;
using Talneren.SMSSender.Data.Model;
using Talneren.SMSSender.Domain.Interfaces;
using Talneren.SMSSender.IntegrationEvents.Sms;
using Talneren.SMSSender.ServiceIntegration.Dtos;
using Talneren.SMSSender.ServiceIntegration.Services;
using Talneren.SMSSender.SmppSender.Core;
using Xunit;

namespace Talneren.SMSSender.Tests
{
    /// <summary>
    /// Sending over SMPP, stopping a bulk, logging the connection states and reporting to the CRM:
    /// SendSmsEvents over SMPP to the SMSC stand-in, and what reaches the CRM.
    /// </summary>
    [Collection("Service")]
    public class SmppSendingTests
    {
        private readonly ServiceFixture _service;
        private readonly ProviderServices _providers = new ProviderServices(ServiceFixture.ServiceAddress);

        public SmppSendingTests(ServiceFixture service)
        {
            _service = service;
        }

        /// <summary>
        /// Only the last log entry is checked, so an earlier Connected entry followed by a close
        /// does not satisfy the wait. The returned DTO's Id is the key the other helpers and the
        /// assertions use.
        /// </summary>
        private async Task<SmsProviderDto> ConnectedProvider()
        {
            var provider = ServiceFixture.Provider();
            await _providers.AddSmsProvider(provider);
            ServiceFixture.WaitFor(() => _service.Logs(provider.Id).LastOrDefault() == "Connected", "the connection to open");
            return provider;
        }

        /// <summary>
        /// Each call gets a fresh Id and a unique text, which the tests use to find the submit in
        /// the SMSC log. It also gets a new bulk unless one is passed. For example, the default
        /// phone "8 (900) 000-00-00" is expected to reach the SMSC as to=79000000000.
        /// </summary>
        private SendSmsEvent Sms(Guid providerId, string phone = "8 (900) 000-00-00", Guid? bulkId = null) => new SendSmsEvent
        {
            Id = Guid.NewGuid(),
            Phone = phone,
            MessageText = "Привет, " + Guid.NewGuid(),
            SourceAddress = "Talneren",
            BulkId = bulkId ?? Guid.NewGuid(),
            SmppSMSProviderId = providerId,
            SmsSenderProtocolId = SmsConstants.Protocol.Smpp
        };

        /// <summary>
        /// Returns null once the row is gone, which is how the delivery test detects the deletion.
        /// </summary>
        private SMSMessage Message(Guid id)
        {
            using var db = _service.Db();
            return db.SMSMessages.SingleOrDefault(m => m.Id == id);
        }

        [Fact]
        public async Task SmsIsSubmittedDeliveredReportedAndDeleted()
        {
            var provider = await ConnectedProvider();
            // Expects exactly two status events for this provider, Connecting and Connected,
            // matched by the provider id appearing in the body.
            ServiceFixture.WaitFor(() => _service.Published.Count(p => p.RoutingKey == "ConnectionStatusEvent" && p.Body.Contains(provider.Id.ToString())) == 2,
                "Connecting and Connected to reach the CRM");
            // The logs are marked in one save after they are published.
            ServiceFixture.WaitFor(() =>
            {
                using var db = _service.Db();
                return db.SmppSmsProviderLogs.Where(l => l.ProviderId == provider.Id).All(l => l.SentToCreatio);
            }, "the published logs to be marked as sent");

            var sms = Sms(provider.Id);
            _service.Publish(sms);

            ServiceFixture.WaitFor(() => _service.SmscLog.Any(l => l.Contains(sms.MessageText)), "the submit");
            Assert.Contains($"submit_sm from=Talneren to=79000000000 text={sms.MessageText}", _service.SmscLog);
            // Any published body that contains both the message id and the Delivered status value
            // as text satisfies this wait.
            ServiceFixture.WaitFor(() => _service.Published.Any(p => p.Body.Contains(sms.Id.ToString()) && p.Body.Contains(SmsConstants.SmsStatus.Delivered.ToString())),
                "the Delivered status to reach the CRM");
            ServiceFixture.WaitFor(() => Message(sms.Id) == null, "the delivered row to be deleted");
        }

        [Fact]
        public async Task StoppedBulkIsNotSubmittedAndOtherBulksAre()
        {
            var provider = await ConnectedProvider();
            var stopped = Sms(provider.Id);
            // The bulk is stopped before either message is published, so the stopped message is
            // handled with the stop already recorded.
            await new SmsBulkService(ServiceFixture.ServiceAddress).StopBulk(stopped.BulkId.Value);
            var other = Sms(provider.Id);

            _service.Publish(stopped);
            _service.Publish(other);

            ServiceFixture.WaitFor(() => _service.SmscLog.Any(l => l.Contains(other.MessageText)), "the other bulk's submit");
            // The other bulk's submit shows the queue has moved past the stopped message. The
            // pause gives a wrong submit time to show up, and the stopped message must still be
            // New afterwards.
            Thread.Sleep(500);
            Assert.DoesNotContain(_service.SmscLog, l => l.Contains(stopped.MessageText));
            Assert.Equal(SmsConstants.SmsStatus.New, Message(stopped.Id).SmsStatusId);
        }

        [Fact]
        public async Task InactiveProviderIsRecordedAsError()
        {
            var provider = ServiceFixture.Provider();
            // The provider is registered inactive, so no connection opens and the send ends as a
            // stored error text.
            provider.Active = false;
            await _providers.AddSmsProvider(provider);
            var sms = Sms(provider.Id);
            _service.Publish(sms);
            ServiceFixture.WaitFor(() => Message(sms.Id)?.ErrorMessage != null, "the error");
            Assert.Equal("Smpp connection is not found or not active", Message(sms.Id).ErrorMessage);
        }

        [Fact]
        public async Task RefusedSubmitEndsNotDeliveredWithTheError()
        {
            var provider = await ConnectedProvider();
            // The test expects the SMSC to refuse this number. The stored error then carries the
            // command status in hex.
            var sms = Sms(provider.Id, "+7 (999) 000-00-00");
            _service.Publish(sms);
            ServiceFixture.WaitFor(() => Message(sms.Id)?.SmsStatusId == SmsConstants.SmsStatus.NotDelivered, "NotDelivered");
            Assert.Contains("0x00000045", Message(sms.Id).ErrorMessage);
        }

        [Fact]
        public async Task ConnectionComesBackAfterTheSmscRestarts()
        {
            var provider = await ConnectedProvider();
            // The last entry must turn to Closed and then back to Connected without the provider
            // being registered again.
            _service.StopSmsc();
            ServiceFixture.WaitFor(() => _service.Logs(provider.Id).LastOrDefault() == "Closed", "Closed to be logged");
            _service.StartSmsc();
            ServiceFixture.WaitFor(() => _service.Logs(provider.Id).LastOrDefault() == "Connected", "the connection to come back");
        }

        [Fact]
        public async Task WrongCredentialsAreRefusedAndLogged()
        {
            var provider = await ConnectedProvider();
            provider.Password = "wrong";
            await _providers.EditSmsProvider(provider);
            // The first two entries, Connecting and Connected, come from ConnectedProvider and are
            // skipped. The edit must then close the session, reconnect, and be closed again by the
            // refused bind.
            ServiceFixture.WaitFor(() => _service.Logs(provider.Id).Skip(2).Take(3).SequenceEqual(new[] { "Closed", "Connecting", "Closed" }), "the refused bind to be logged");
            Assert.Contains("bind_transceiver system_id=talneren refused", _service.SmscLog);
        }

        [Fact]
        public async Task ALogRowThatCannotBeStoredDoesNotHoldUpTheNextOnes()
        {
            var provider = ServiceFixture.Provider();
            provider.Active = false;
            await _providers.AddSmsProvider(provider);

            // The connections opened at start share their handlers' unit of work, as these calls do;
            // a deleted provider's connection logs its close after the row is gone.
            using var scope = _service.Services.CreateScope();
            var callbacks = scope.ServiceProvider.GetRequiredService<ISMSCallbackService>();
            // The unknown id is written first, and the provider's own row must still be stored
            // after it. Only one Closed entry is expected because an inactive provider logs no
            // connection of its own.
            await callbacks.WriteConnectionLog(Guid.NewGuid(), ConnectionState.Closed);
            await callbacks.WriteConnectionLog(provider.Id, ConnectionState.Closed);
            Assert.Equal(new[] { "Closed" }, _service.Logs(provider.Id));
        }
    }
}
