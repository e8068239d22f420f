/*
 * Keeps a lock-guarded set of paused bulk ids that callers on any thread can add to, remove from
 * and check. Adding an id twice or removing one that is absent has no effect.
 */
using System;
using System.Collections.Generic;

namespace Talneren.SMSSender.SmppSender.Bulk
{
    public class SmsBulkStopper
    {
        private HashSet<Guid> _stoppedBulks = new HashSet<Guid>();
        private object _locker = new object();

        public void Add(Guid bulkId)
        {
            lock (_locker)
            {
                _stoppedBulks.Add(bulkId);
            }
        }

        public void Remove(Guid bulkId)
        {
            lock (_locker)
            {
                _stoppedBulks.Remove(bulkId);
            }
        }

        public bool IsStopped(Guid bulkId)
        {
            lock (_locker)
            {
                return _stoppedBulks.Contains(bulkId);
            }
        }
    }
}
