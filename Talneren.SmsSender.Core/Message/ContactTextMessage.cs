/*
 * Text message for a single contact, carrying the contact id and the id of its contact SMS record.
 */
using Talneren.SmsSender.Core.Enums.Smpp;
using System;

namespace Talneren.SmsSender.Core.Message
{
    public class ContactTextMessage : BpmTextMessage
    {
        public ContactTextMessage(TypeOfNumber ton, NumberingPlanIndicator npi) : base (ton, npi)
        {

        }

        public Guid ContactSmsId { get; set; }
        public Guid ContactId { get; set; }
    }
}
