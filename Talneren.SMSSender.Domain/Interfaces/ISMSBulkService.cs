/*
 * Declares stopping a bulk send, identified by its bulk id.
 */
using System;
using System.Threading.Tasks;

namespace Talneren.SMSSender.Domain.Interfaces
{
    public interface ISMSBulkService
    {
        Task StopBulk(Guid bulkId);
    }
}
