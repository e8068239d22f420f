/*
 * One SMS to send, with an optional bulk id that groups it with others; outside code can change
 * only BulkId and, through SetResult, Result.
 */
using System;

namespace Talneren.SMSSender.Application
{
    public class SmsInfo
    {
        public Guid Id { get; protected set; }

        public string Phone { get; protected set; }

        public string Text { get; protected set; }

        public DateTime Date { get; protected set; }

        public SendSmsResult Result { get; protected set; }

        public Guid? BulkId { get; set; }

        public SmsInfo(Guid id, string phone, string text, DateTime date, Guid? bulkId)
        {
            Id = id;
            Phone = phone;
            Text = text;
            Date = date;
            BulkId = bulkId;
        }

        /// <summary>
        /// Result stays null until this is called, typically after a send attempt.
        /// </summary>
        public void SetResult(SendSmsResult sendSmsResult)
        {
            Result = sendSmsResult;
        }
    }
}
