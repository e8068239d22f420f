/*
 * Builds a request URL from the stored credentials and the message, sends it through the injected
 * web client and turns the reply or any exception into a SendSmsResult. SetAuthData should run
 * before SendSms, because GetUrl reads the stored login and password. HttpSendSms delegates to
 * SendSms.
 */
using Talneren.SMSSender.Application;
using Talneren.SMSSender.Application.Client;
using Talneren.SMSSender.Application.Services;
using System;

namespace Talneren.SMSSender.Provider.Zagruzka
{
    [SmsProvider("Zagruzka")]
    public class ZagruzkaSmsService : ISmsService, IHttpSmsService
    {
        private readonly IWebClient _webClient;
        private string login;
        private string password;

        public ZagruzkaSmsService(IWebClient webClient)
        {
            _webClient = webClient;
        }

        public IWebClient GetWebClient()
        {
            return _webClient;
        }

        public void SetAuthData(string login, string password)
        {
            this.login = login;
            this.password = password;
        }

        public SendSmsResult SendSms(SmsInfo smsInfo)
        {
            string url = GetUrl(this.login, this.password, smsInfo);

            try
            {
                string result = _webClient.SendRequest(url, null);

                // Any reply containing "OK" anywhere counts as success; otherwise the raw reply
                // becomes the error.
                if (result.Contains("OK"))
                    return new SendSmsResult() { Success = true };
                else
                    return new SendSmsResult() { Success = false, ErrorFromResponse = result };
            }
            catch (Exception ex)
            {
                // Request failures are returned, not thrown, keeping only the message.
                return new SendSmsResult() { Success = false, ErrorFromException = ex.Message };
            }
        }

        public SendSmsResult HttpSendSms(SmsInfo smsInfo) => SendSms(smsInfo);

        private string GetUrl(string login, string password, SmsInfo smsInfo)
        {
            // The login fills both the path segment and serviceId.
            var url = "http://lk.zagruzka.com:9080/" + Encode(login)
                + "?serviceId=" + Encode(login)
                + "&pass=" + Encode(password)
                + "&message=" + Encode(smsInfo.Text)
                + "&clientId=" + Encode(smsInfo.Phone);
            return url;
        }

        internal static string Encode(string value)
        {
            // Null or empty input yields an empty string, so a null phone gives "&clientId=".
            return string.IsNullOrEmpty(value) ? string.Empty : Uri.EscapeDataString(value);
        }
    }
}
