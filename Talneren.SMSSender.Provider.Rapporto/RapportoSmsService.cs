/*
 * Sends one SMS as an HTTP request whose URL carries the credentials, message text and phone
 * number, and turns the response body or any thrown exception into a SendSmsResult. SetAuthData
 * stores credentials on the instance and HttpSendSms reads them, so it should be called first;
 * otherwise null credentials go out as empty strings.
 */
using System;
using Talneren.SMSSender.Application;
using Talneren.SMSSender.Application.Client;
using Talneren.SMSSender.Application.Services;

namespace Talneren.SMSSender.Provider.Rapporto
{
    [SmsProvider("Rapporto")]
    public class RapportoSmsService : IHttpSmsService
    {
        private readonly IWebClient _webClient;

        public RapportoSmsService(IWebClient webClient)
        {
            _webClient = webClient;
        }

        /// <summary>
        /// Per-instance credentials, shared by every later send until SetAuthData replaces them.
        /// </summary>
        string login;
        string password;
        public IWebClient GetWebClient()
        {
            return _webClient;
        }
        public void SetAuthData(string login, string password)
        {
            this.login = login;
            this.password = password;
        }
        public SendSmsResult HttpSendSms(SmsInfo smsInfo)
        {
            string url = GetUrl(login, password, smsInfo);
            try
            {
                string content = _webClient.SendRequest(url);
                // Success means the body contains "OK" anywhere (case-sensitive); any other body
                // is passed back unchanged as the error.
                if (content.Contains("OK"))
                {
                    return new SendSmsResult() { Success = true };
                }
                else
                {
                    return new SendSmsResult() { Success = false, ErrorFromResponse = content };
                }
            }
            catch (Exception ex)
            {
                // Возник технический сбой.
                return new SendSmsResult() { Success = false, ErrorFromException = ex.Message };
            }
        }
        string GetUrl(string login, string password, SmsInfo smsInfo)
        {
            // The login is escaped once and used both as the path segment and as serviceId, e.g.
            // "a b" becomes "a%20b" in both places.
            string escapedLogin = Uri.EscapeDataString(login ?? string.Empty);
            return "http://lk.rapporto.ru:9080/" + escapedLogin + "?serviceId=" + escapedLogin + "&pass=" + Uri.EscapeDataString(password ?? string.Empty) + "&message=" + Uri.EscapeDataString(smsInfo.Text ?? string.Empty) + "&clientId=" + Uri.EscapeDataString(smsInfo.Phone ?? string.Empty);
        }
    }
}
