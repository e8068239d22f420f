/*
 * Stops a bulk send by adding its id to the SmsBulkStopper. The body has no await, so the returned
 * task is already complete.
 */
using Talneren.SMSSender.Domain.Interfaces;
using Talneren.SMSSender.SmppSender.Bulk;
using System;
using System.Threading.Tasks;

namespace Talneren.SMSSender.Domain.Services
{
    public class SMSBulkService: ISMSBulkService
    {
        private readonly SmsBulkStopper _smsBulkStopper;
        public SMSBulkService(SmsBulkStopper smsBulkStopper)
        {
            _smsBulkStopper = smsBulkStopper;
        }

        public async Task StopBulk(Guid bulkId)
        {
            _smsBulkStopper.Add(bulkId);
        }
    }
}
