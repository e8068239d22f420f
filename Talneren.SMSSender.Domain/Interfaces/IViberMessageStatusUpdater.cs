using System;
using System.Threading.Tasks;

namespace Talneren.SMSSender.Domain.Interfaces
{
    /// <summary>
    /// Records whether a Viber message was sent or failed, by message id.
    /// </summary>
    public interface IViberMessageStatusUpdater
    {
        Task SetViderMessageSent(Guid messageId);
        Task SetViderMessageError(Guid messageId, string errorMessage);
    }
}
