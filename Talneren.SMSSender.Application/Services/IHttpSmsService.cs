/*
 * Contract for sending one SmsInfo over HTTP, setting credentials and exposing the underlying web
 * client.
 */
using Talneren.SMSSender.Application.Client;

namespace Talneren.SMSSender.Application.Services
{
    public interface IHttpSmsService
    {
        SendSmsResult HttpSendSms(SmsInfo smsInfo);

        void SetAuthData(string login, string password);

        IWebClient GetWebClient();
    }
}
