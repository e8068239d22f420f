/*
 * Holds one channel's identifier, its ordering position, and its name, with no logic.
 */
using System;

namespace Talneren.SMSSender.IntegrationEvents.RapportoRest
{
    public class CascadeSendingChannel
    {
        public Guid ChannelId { get; set; }
        public int Order { get; set; }
        public string ChanelName { get; set; }
    }
}
