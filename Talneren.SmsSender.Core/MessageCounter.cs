/*
 * Mutable progress tally for one bulk. The caller sets Total, while the sent, delivered and
 * not-delivered counts only grow through the Inc methods until Reset zeroes all four.
 */
namespace Talneren.SmsSender.Core
{
	public class MessageCounter
	{
		public int Total { get; set; }

		public int Send { get; private set; }

		public int Delivered { get; private set; }
		
		public int NotDelivered { get; private set; }

		/// <summary>
		/// Treats failures as processed alongside sends; for example, Total 5 with Send 3 and
		/// NotDelivered 2 gives true.
		/// </summary>
		public bool IsAllProcessed => NotDelivered + Send == Total;

		public bool IsAllFinished => NotDelivered + Delivered == Total;

		public int IncSend() => ++Send;

		public int IncDelivered() => ++Delivered;

		public int IncNotDelivered() => ++NotDelivered;

		public void Reset() 
		{
			Total = 0;
			Send = 0;
			Delivered = 0;
			NotDelivered = 0;
		}
	}
}
