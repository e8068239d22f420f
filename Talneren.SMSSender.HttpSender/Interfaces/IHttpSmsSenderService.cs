/*
 * Contract for sending one SMS described by an incoming send event.
 */
using System.Threading.Tasks;
using Talneren.SMSSender.IntegrationEvents.Sms;

namespace Talneren.SMSSender.HttpSender.Interfaces
{
    public interface IHttpSmsSenderService
    {
        Task SendMessage(SendSmsEvent sendSmsEvent);
    }
}
