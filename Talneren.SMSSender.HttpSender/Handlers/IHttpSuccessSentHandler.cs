/*
 * Reports a successful SMS send by message id and bulk id.
 */
using System;
using System.Threading.Tasks;

namespace Talneren.SMSSender.HttpSender.Handlers
{
    public interface IHttpSuccessSentHandler
    {
        Task Handle(Guid smsId, Guid bulkId);
    }
}
