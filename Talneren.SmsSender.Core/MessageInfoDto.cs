/*
 * Carries a provider status report: message type, status text, transaction id, tag, partner
 * message id and a status Guid.
 */
using System;

namespace Talneren.SmsSender.Core
{
    public class MessageInfoDto
    {
        public string MsgType { get; set; }
        public string Status { get; set; }
        public string TransactionId { get; set; }
        public string PTag { get; set; }
        public string PartnerMsgId { get; set; }
        public Guid StatusId { get; set; }

    }
}
