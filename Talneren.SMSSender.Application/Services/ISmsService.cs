/*
 * Contract for sending an SMS, supplying login credentials and exposing the underlying web client.
 */
namespace Talneren.SMSSender.Application.Services
{
    public interface ISmsService
    {
        //Send sms
        SendSmsResult SendSms(SmsInfo smsInfo);

        void SetAuthData(string login, string password);

        Client.IWebClient GetWebClient();
    }
}
