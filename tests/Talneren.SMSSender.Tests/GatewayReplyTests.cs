using System;
using System.Net;
using Talneren.SMSSender.Application;
using Talneren.SMSSender.Application.Client;
using Talneren.SMSSender.Application.Services;
using Talneren.SMSSender.Provider.Mts;
using Talneren.SMSSender.Provider.Rapporto;
using Talneren.SMSSender.Provider.Zagruzka;
using Xunit;

namespace Talneren.SMSSender.Tests
{
    /// <summary>
    /// The gateways' reply rules, through the providers' own code with a web client that answers as told.
    /// </summary>
    public class GatewayReplyTests
    {
        private class AnsweringWebClient : IWebClient
        {
            private readonly Func<string> _answer;

            public AnsweringWebClient(Func<string> answer)
            {
                _answer = answer;
            }

            public string SendRequest(string url, WebHeaderCollection headers = null) => _answer();
        }

        private static SendSmsResult Send(IHttpSmsService gateway)
        {
            gateway.SetAuthData("login", "password");
            return gateway.HttpSendSms(new SmsInfo(Guid.NewGuid(), "79000000000", "text", DateTime.Now, null));
        }

        [Fact]
        public void ZagruzkaAndRapportoTakeOkAsSentAndAnyOtherReplyAsTheError()
        {
            foreach (var create in new Func<IWebClient, IHttpSmsService>[] { c => new ZagruzkaSmsService(c), c => new RapportoSmsService(c) })
            {
                Assert.True(Send(create(new AnsweringWebClient(() => "OK 1"))).Success);
                var refused = Send(create(new AnsweringWebClient(() => "ERROR: wrong pass")));
                Assert.Equal((false, "ERROR: wrong pass"), (refused.Success, refused.ErrorFromResponse));
            }
        }

        [Fact]
        public void MtsTakesALongIdAsSentAndAnyOtherReplyAsTheError()
        {
            Assert.True(Send(new MtsSmsService(new AnsweringWebClient(() => "<long>5</long>"))).Success);
            var refused = Send(new MtsSmsService(new AnsweringWebClient(() => "<error>Invalid token</error>")));
            Assert.Equal((false, "<error>Invalid token</error>"), (refused.Success, refused.ErrorFromResponse));
        }

        [Fact]
        public void AFailedRequestIsReportedAsTheExceptionsMessage()
        {
            foreach (var gateway in new IHttpSmsService[]
            {
                new ZagruzkaSmsService(new AnsweringWebClient(() => throw new WebException("unreachable"))),
                new RapportoSmsService(new AnsweringWebClient(() => throw new WebException("unreachable"))),
                new MtsSmsService(new AnsweringWebClient(() => throw new WebException("unreachable")))
            })
            {
                var result = Send(gateway);
                Assert.Equal((false, "unreachable"), (result.Success, result.ErrorFromException));
            }
        }
    }
}
