/*
 * Declares marking a Viber message as sent, or as failed with an error message.
 */
using System;
using System.Threading.Tasks;

namespace Talneren.SMSSender.Domain.Interfaces
{
    public interface IViberMessageStatusUpdater
    {
        Task SetViberMessageSent(Guid messageId);
        Task SetViberMessageError(Guid messageId, string errorMessage);
    }
}
