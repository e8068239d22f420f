/*
 * Declares creating an SMS from a SendSmsEvent, asynchronously.
 */
using Talneren.SMSSender.IntegrationEvents.Sms;
using System.Threading.Tasks;

namespace Talneren.SMSSender.Domain.Interfaces
{
    public interface ISMSService
    {
        Task CreateSms(SendSmsEvent sendSmsEvent);
    }
}
