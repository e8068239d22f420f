/*
 * A text message tagged with an optional bulk id; null means no bulk.
 */
using JamaaTech.Smpp.Net.Client;

using System;

namespace Talneren.SMSSender.SmppSender.Message
{
    public class SmsBulkMessage : TextMessage
    {
        public Guid? BulkId { get; set; }
    }
}
