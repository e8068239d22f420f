/*
 * Checks each of the three HTTP gateway services against a web client whose every request throws.
 * Every send must come back unsuccessful, with the thrown exception's message as its error. The
 * services run their own auth and send code; only the web client is swapped, so no network is
 * touched.
 */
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
    /// The gateways' rule for a request that fails, through the providers' own code with a web client that
    /// throws.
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

            /// <summary>
            /// Ignores the URL and headers and runs the supplied delegate on every request, so a
            /// throwing delegate makes every request fail.
            /// </summary>
            public string SendRequest(string url, WebHeaderCollection headers = null) => _answer();
        }

        private static SendSmsResult Send(IHttpSmsService gateway)
        {
            gateway.SetAuthData("login", "password");
            return gateway.HttpSendSms(new SmsInfo(Guid.NewGuid(), "79000000000", "text", DateTime.Now, null));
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
                // Both fields are compared as one tuple, so a failure shows the pair; the message
                // must be the WebException's text, unchanged.
                Assert.Equal((false, "unreachable"), (result.Success, result.ErrorFromException));
            }
        }
    }
}
