using Talneren.SMSSender.Application.Client;
using Talneren.SMSSender.IntegrationEvents.Viber;
using System;
using static Talneren.SMSSender.Provider.Zagruzka.ZagruzkaSmsService;

namespace Talneren.Sender.Zagruzka
{
    /// <summary>
    /// Sends one Viber message through Zagruzka's gateway, in the query form of its SMS sending.
    /// </summary>
    public static class ViberSender
    {
        /// <summary>
        /// Returns the gateway's reply, or the exception's message when the request fails. pTag and
        /// partnerMsgId come back in Zagruzka's status reports.
        /// </summary>
        public static string Send(ViberSettings settings, Guid messageId, Guid bulkId, string text, string phone)
        {
            var url = "http://lk.zagruzka.com:9080/" + Encode(settings.AuthData.Login)
                + "?serviceId=" + Encode(settings.AuthData.Login)
                + "&pass=" + Encode(settings.AuthData.Password)
                + "&source=" + Encode(settings.AuthData.Name)
                + "&message=" + Encode(text)
                + "&clientId=" + Encode(phone)
                + "&buttonText=" + Encode(settings.ButtonText)
                + "&buttonUrl=" + Encode(settings.ButtonUrl)
                + "&imageUrl=" + Encode(settings.ImageUrl)
                + "&pTag=" + bulkId
                + "&partnerMsgId=" + messageId;

            try
            {
                return new WebClient().SendRequest(url);
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }
    }
}
