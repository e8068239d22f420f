/*
 * Sends one SMS as an HTTP request whose query carries the phone and text, with the stored
 * password sent as a bearer token. SetAuthData should run before HttpSendSms, and the injected web
 * client's response text decides the result.
 */
using System;
using System.Net;
using Talneren.SMSSender.Application;
using Talneren.SMSSender.Application.Client;
using Talneren.SMSSender.Application.Services;

namespace Talneren.SMSSender.Provider.Mts
{
    [SmsProvider("MTS")]
    public class MtsSmsService : IHttpSmsService
    {
        private readonly IWebClient _webClient;
        private const string Host = "https://api.mcommunicator.ru/m2m/m2m_api.asmx/SendMessage";
        
        private string login;
        private string password;

        public IWebClient GetWebClient()
        {
            return _webClient;
        }

        public MtsSmsService(IWebClient webClient)
        {
            _webClient = webClient;
        }

        public void SetAuthData(string login, string password)
        {
            this.login = login;
            this.password = password;
        }

        public SendSmsResult HttpSendSms(SmsInfo smsInfo)
        {
            try
            {
                var url = GetUrl(smsInfo.Phone, smsInfo.Text);
                // If SetAuthData was skipped, the null password still yields the header value
                // "Bearer ", because string concatenation treats null as empty.
                var headers=new WebHeaderCollection
                {
                    {"Authorization", "Bearer "+password}       
                };
                var response = _webClient.SendRequest(url,headers);

                // Success is judged only by the response containing "long"; any other body is
                // returned unchanged as the error.
                if (response.Contains("long"))
                {
                    return new SendSmsResult
                    {
                        Success = true
                    };
                }

                return new SendSmsResult {Success = false, ErrorFromResponse = response};
            }
            catch (Exception e)
            {
                // Any exception, from building the URL or from the request, becomes a failed
                // result that keeps only its message.
                return new SendSmsResult {Success = false, ErrorFromException = e.Message};
            }
        }

        private string GetUrl(string phone, string message)
        {
            // Null values become empty strings and both values are escaped, so the phone "+7 900"
            // is sent as msid=%2B7%20900.
            return Host+ "?msid=" + Uri.EscapeDataString(phone ?? string.Empty) + "&message=" + Uri.EscapeDataString(message ?? string.Empty);
        }
    }
}
