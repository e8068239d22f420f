/*
 * Drives the running service end to end. Each test publishes a SendSmsEvent onto the message
 * queue, then polls the database until the message's status leaves New. It then checks the stored
 * status, error and provider name, and the lines the gateway node process logged. The HTTP tests
 * pick a gateway by name; the Viber test sets SendToViber and its own auth data instead. The
 * classes share one ServiceFixture through the Service collection, so they run one after another.
 */
using System;
using System.Linq;
using Talneren.SMSSender.Constants;
using Talneren.SMSSender.Data.Model;
using Talneren.SMSSender.IntegrationEvents.Sms;
using Talneren.SMSSender.IntegrationEvents.Viber;
using Xunit;

namespace Talneren.SMSSender.Tests
{
    /// <summary>
    /// Sending over the HTTP gateways and over Viber: SendSmsEvents answered by the gateway stand-in.
    /// </summary>
    [Collection("Service")]
    public class HttpSendingTests
    {
        private readonly ServiceFixture _service;

        public HttpSendingTests(ServiceFixture service)
        {
            _service = service;
        }

        /// <summary>
        /// Publishes, then polls every 200 ms for up to 20 seconds. A row not yet written reads as
        /// null and fails the pattern, so the wait goes on. The result is the row after its status
        /// first moves away from New.
        /// </summary>
        private SMSMessage Sent(SendSmsEvent sms)
        {
            _service.Publish(sms);
            ServiceFixture.WaitFor(() => Message(sms.Id)?.SmsStatusId is Guid status && status != SmsConstants.SmsStatus.New, "the send to end");
            return Message(sms.Id);
        }

        private SMSMessage Message(Guid id)
        {
            // A fresh context per read, so each poll sees the database's current row rather than
            // an entity tracked by an earlier query.
            using var db = _service.Db();
            return db.SMSMessages.SingleOrDefault(m => m.Id == id);
        }

        /// <summary>
        /// Internal so ServiceApiTests can reuse it; the random text lets a gateway log line be
        /// matched to this one send.
        /// </summary>
        internal static SendSmsEvent Sms(string gateway) => new SendSmsEvent
        {
            Id = Guid.NewGuid(),
            Phone = "79000000001",
            MessageText = "Hello " + Guid.NewGuid(),
            BulkId = Guid.NewGuid(),
            SmsSenderProtocolId = SmsConstants.Protocol.Http,
            HttpProviderName = gateway
        };

        [Fact]
        public void EachGatewaySendsAndTheMessageEndsSent()
        {
            foreach (var gateway in new[] { "Rapporto", "MTS", "Zagruzka" })
            {
                var sms = Sms(gateway);
                var message = Sent(sms);
                Assert.Equal((SmsConstants.SmsStatus.Sent, sms.BulkId), (message.SmsStatusId, message.SmsBulkId));
                Assert.Contains(_service.GatewayLog, l => l.Contains("79000000001") && l.Contains($"message={sms.MessageText}"));
            }
        }

        [Fact]
        public void RefusedAccountEndsNotDeliveredWithTheGatewaysError()
        {
            // Restarts the gateway process with the Rapporto account's secret changed, so the
            // credentials the service sends no longer match. The finally block restores the
            // standard accounts for the tests that follow.
            _service.StartGateways(ServiceFixture.GatewayAccounts.Where(a => !a.StartsWith("talneren-rapporto")).Append("talneren-rapporto:changed").ToArray());
            try
            {
                var message = Sent(Sms("Rapporto"));
                Assert.Equal((SmsConstants.SmsStatus.NotDelivered, "ERROR: wrong serviceId or pass", "Rapporto"),
                    (message.SmsStatusId, message.ErrorMessage, message.HttpProviderName));
            }
            finally
            {
                _service.StartGateways(ServiceFixture.GatewayAccounts);
            }
        }

        [Fact]
        public void UnknownGatewayEndsNotDelivered()
        {
            var message = Sent(Sms("Nowhere"));
            Assert.Equal((SmsConstants.SmsStatus.NotDelivered, "Http connection is not found or not active"), (message.SmsStatusId, message.ErrorMessage));
        }

        private static SendSmsEvent Viber(string password)
        {
            // No HTTP gateway is named; the log check below expects the Zagruzka Viber route to
            // carry the send.
            var sms = Sms(null);
            sms.SendToViber = true;
            sms.ViberSettings = new ViberSettings
            {
                ButtonText = "Open",
                ButtonUrl = "https://talneren.example/offer",
                ImageUrl = "https://talneren.example/offer.png",
                AuthData = new ViberAuthData { Login = "talneren-zagruzka", Password = password, Name = "Talneren" }
            };
            return sms;
        }

        [Fact]
        public void ViberMessageEndsSentOrNotDeliveredWithTheReply()
        {
            var sent = Viber("zagruzka-secret");
            Assert.Equal(SmsConstants.SmsStatus.Sent, Sent(sent).SmsStatusId);
            Assert.Contains(_service.GatewayLog, l => l.StartsWith("Zagruzka Viber") && l.Contains($"source=Talneren pTag={sent.BulkId} partnerMsgId={sent.Id}"));

            // The same kind of send with a wrong password must end NotDelivered, carrying the
            // gateway's refusal text as its error.
            var refused = Sent(Viber("wrong"));
            Assert.Equal((SmsConstants.SmsStatus.NotDelivered, "ERROR: wrong serviceId or pass"), (refused.SmsStatusId, refused.ErrorMessage));
        }
    }
}
