/*
 * Declares callbacks that record SMPP connection state changes and the sent, delivered, read and
 * error outcomes of an SMS, plus sent and error variants for the HTTP channel.
 */
using Talneren.SMSSender.SmppSender.Core;
using System;
using System.Threading.Tasks;

namespace Talneren.SMSSender.Domain.Interfaces
{
    public interface ISMSCallbackService
    {
        Task WriteConnectionLog(Guid connectionId, ConnectionState state);
        /// <summary>
        /// SMPP callbacks take a nullable message id along with the provider's own message id.
        /// </summary>
        Task SetSmsSent(Guid providerId, Guid? messageId, string providerMessageId);
        Task SetSmsDelivered(Guid providerId, Guid? messageId, string providerMessageId);
        Task SetSmsReaded();
        Task SetSmsError(Guid providerId, Guid? messageId, string errorMessage);
        Task HttpSetSmsSent(Guid messageId, Guid bulkId);
        Task HttpSetSmsError(Guid messageId, string httpProviderName, string errorMessage);

    }
}
