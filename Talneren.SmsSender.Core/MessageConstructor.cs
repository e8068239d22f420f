/*
 * Turns raw text, phone and sender details into TextMessage objects for bulk, single-contact and
 * test sends. Each factory normalizes the destination through PreparePhoneNumber. It also assigns
 * Type, Ton and Npi explicitly on the new message, because the base constructor does not keep the
 * TON and NPI it is given.
 */
using Talneren.SmsSender.Core.Enums.Smpp;
using Talneren.SmsSender.Core.Message;
using System;
using System.Text;
using System.Text.RegularExpressions;

namespace Talneren.SmsSender.Core
{
    public class MessageConstructor
    {
        /// <summary>
        /// Removes every non-digit character, then rewrites an 11-digit number that starts with 8
        /// so it starts with 7. For example, "8 (900) 000-00-00" becomes "89000000000" and then
        /// "79000000000". Other lengths and other leading digits pass through unchanged. A null
        /// phone makes Regex.Replace throw ArgumentNullException.
        /// </summary>
        private string PreparePhoneNumber(string phoneNumber)
        {
            // \D already matches the plus sign, so only digit characters survive.
            var result = Regex.Replace(phoneNumber, @"[\+\D]", "");
            if(result.Length == 11 && result[0] == '8') {
                StringBuilder phoneBuilder = new StringBuilder(result);
                phoneBuilder[0] = '7';
                result = phoneBuilder.ToString();
            }
            return result;
        }

        /// <summary>
        /// Passing null for ton or npi falls back to International and Isdn, the same as omitting
        /// them. The phone and audience id come from audienceInfo, and the sender name and session
        /// come from bulkInfo.
        /// </summary>
        public TextMessage ConstructBulkTextMessage(string text, BulkProperties bulkInfo, 
            AudienceProperties audienceInfo, Guid contactSmsId, TypeOfNumber? ton = TypeOfNumber.International, 
            NumberingPlanIndicator? npi = NumberingPlanIndicator.Isdn)
        {
            var result = new BulkTextMessage(ton ?? TypeOfNumber.International, npi ?? NumberingPlanIndicator.Isdn)
            {
                AudienceId = audienceInfo.AudienceId,
                BulkId = bulkInfo.Id,
                DestinationAddress = PreparePhoneNumber(audienceInfo.Phone),
                SourceAddress = bulkInfo.SenderName,
                Text = text,
                Session = bulkInfo.Session,
                Type = TextMessageType.Bulk,
                ContactSmsId = contactSmsId,
                Ton = ton ?? TypeOfNumber.International,
                Npi = npi ?? NumberingPlanIndicator.Isdn
            };
            return result;
        }


        /// <summary>
        /// Unlike the bulk and test messages, a contact message gets no Session, so Session stays
        /// null.
        /// </summary>
        public TextMessage ConstructContactTextMessage(string text, string phone, string senderName,
             Guid contactSmsId, Guid contactId,           
            TypeOfNumber ton = TypeOfNumber.International, NumberingPlanIndicator npi = NumberingPlanIndicator.Isdn)
        {
            var result = new ContactTextMessage(ton, npi)
            {      
                ContactSmsId = contactSmsId,
                ContactId = contactId,
                DestinationAddress = PreparePhoneNumber(phone),
                SourceAddress = senderName,
                Text = text,
                Type = TextMessageType.Contact,
                Ton = ton,
                Npi = npi
            };
            return result;
        }


        /// <summary>
        /// Reuses BulkTextMessage with the bulk's sender name and session but the given phone.
        /// AudienceId, BulkId and ContactSmsId stay Guid.Empty.
        /// </summary>
        public TextMessage ConstructTestTextMessage(string text, BulkProperties bulkInfo, string phone, 
            TypeOfNumber ton = TypeOfNumber.International, NumberingPlanIndicator npi = NumberingPlanIndicator.Isdn)
        {
            var result = new BulkTextMessage(ton, npi)
            {
                DestinationAddress = PreparePhoneNumber(phone),
                SourceAddress = bulkInfo.SenderName,
                Text = text,
                Session = bulkInfo.Session,
                Type = TextMessageType.Test,
                Ton = ton,
                Npi = npi
            };
            return result;
        }
    }
}
