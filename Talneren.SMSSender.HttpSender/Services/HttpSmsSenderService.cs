/*
 * Sends one SMS event through a named HTTP provider and reports the outcome. The provider is found
 * in the shared registry, and when it is absent the error handler is told and nothing is sent.
 * Otherwise the message is sent and its result recorded, then either the error or the success
 * handler is awaited.
 */
using Talneren.SMSSender.Application;
using Talneren.SMSSender.HttpSender.Connection;
using Talneren.SMSSender.HttpSender.Handlers;
using Talneren.SMSSender.HttpSender.Interfaces;
using Talneren.SMSSender.IntegrationEvents.Sms;
using System.Threading.Tasks;

namespace Talneren.SMSSender.HttpSender.Services
{
    public class HttpSmsSenderService: IHttpSmsSenderService
    {
        private readonly IHttpSuccessSentHandler _successSentHandler;
        private readonly IHttpSendingErrorHandler _sendingErrorHandler;
        private readonly ExistsHttpProvider _existsHttpConnections;

        public HttpSmsSenderService(
            IHttpSuccessSentHandler successSentHandler, 
            IHttpSendingErrorHandler sendingErrorHandler, 
            ExistsHttpProvider existsHttpConnections)
        {
            _successSentHandler = successSentHandler;
            _sendingErrorHandler = sendingErrorHandler;
            _existsHttpConnections = existsHttpConnections;
        }

        public async Task SendMessage(SendSmsEvent sendSmsEvent)
        {
            var httpConnection = _existsHttpConnections.Get(sendSmsEvent.HttpProviderName);
            // Null means no service is registered under that name.
            if(httpConnection == null)
            {
                await _sendingErrorHandler.Handle(sendSmsEvent.HttpProviderName, sendSmsEvent.Id, "Http connection is not found or not active");
            }
            else
            {
                // The send time is stamped in local time.
                var sms = new SmsInfo(sendSmsEvent.Id, sendSmsEvent.Phone, sendSmsEvent.MessageText, System.DateTime.Now, sendSmsEvent.BulkId);
                // The provider call returns its result directly and is not awaited.
                var result = httpConnection.HttpSendSms(sms);
                sms.SetResult(result);
                if (!result.Success)
                {
                    // Response error text is preferred, and exception text is used only when the
                    // response has none.
                    await _sendingErrorHandler.Handle(sendSmsEvent.HttpProviderName, sendSmsEvent.Id, result.ErrorFromResponse ?? result.ErrorFromException);
                    return;
                }
                // BulkId is nullable, and Value throws InvalidOperationException when the event
                // carries no bulk id.
                await _successSentHandler.Handle(sendSmsEvent.Id, sendSmsEvent.BulkId.Value);
            }
        }
    }
}
