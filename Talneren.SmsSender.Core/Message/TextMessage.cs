/*
 * Abstract IMessage implementation that adds a provider message id, a read date and SMPP
 * addressing fields. The Ton and Npi initializers start them as International and Isdn.
 */
using Talneren.SmsSender.Core.Enums.Smpp;
using System;

namespace Talneren.SmsSender.Core.Message
{
	public abstract class TextMessage : IMessage
	{
		public string ProviderMessageId { get; set; }
		/// <summary>
		/// Stays DateTime.MinValue until a read date is assigned.
		/// </summary>
		public DateTime ReadDate { get; set; }
		public TypeOfNumber Ton { get; set; } = TypeOfNumber.International;
		public NumberingPlanIndicator Npi { get; set; } = NumberingPlanIndicator.Isdn;

		protected TextMessage()
        {
        }

        /// <summary>
        /// The ton and npi arguments are not stored, so derived messages keep the initializer
        /// defaults unless Ton and Npi are assigned afterwards.
        /// </summary>
        protected TextMessage(TypeOfNumber ton, NumberingPlanIndicator npi)
        {
        }

        public string DestinationAddress { get; set; }
		public string SourceAddress { get; set; }
		public string Text { get; set; }
		public bool RegisterDeliveryNotification { get; set; }
		public ISession Session { get; set; }
    }
}
