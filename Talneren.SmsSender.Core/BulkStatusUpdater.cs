/*
 * Applies one delivery report to a bulk mailing. It sets the recipient row's status and counts
 * read messages. When the bulk's counter reports all finished, it closes the bulk and posts the
 * close on the notification channel.
 */
using System;
using BPMSoft.Core;
using BPMSoft.Core.DB;

namespace Talneren.SmsSender.Core
{
	public class BulkStatusUpdater
	{
		private readonly UserConnection _userConnection;
		private readonly StatusUpdater _statusUpdater;
		private readonly INotificationChannel _notificationChannel;

		public BulkStatusUpdater(UserConnection userConnection, INotificationChannel notificationChannel)
		{
			_userConnection = userConnection;
			_statusUpdater = new StatusUpdater(userConnection);
			_notificationChannel = notificationChannel;
		}

		public void Update(MessageInfoDto message)
		{
			Guid bulkId;

			// PTag carries the bulk id, and reports whose PTag is empty or not a Guid are ignored
			// without error.
			if (!string.IsNullOrEmpty(message.PTag) &&
				Guid.TryParse(message.PTag, out bulkId))
			{
				try
				{
					Guid smsStatusId = GetSmsStatus(message.Status);
					// PartnerMsgId selects the audience row whose status is set.
					new Update(_userConnection, "SmrBulkSmsAudience")
						.Set("SmrStatusId", Column.Parameter(smsStatusId))
						.Where("Id").IsEqual(Column.Parameter(message.PartnerMsgId)).Execute();

					MessageCounter counter = MessageCounterFactory.GetCounter(bulkId);

					// Only HasRead increments the delivered counter; a Delivered report changes
					// the row status but not the counter.
					if (message.Status == BpmConstants.ViberStatus.HasRead)
					{
						counter.IncDelivered();
					}

					if (!counter.IsAllFinished) return;

					_statusUpdater.UpdateBulkStatus(bulkId, BpmConstants.BulkStatus.Closed, false);
					var closeBulkMessage = new UpdateStatusMessage
					{
						BulkId = bulkId,
						StatusId = BpmConstants.BulkStatus.Closed
					};
					_notificationChannel.PostMessage("BpmSmsIntegrationHandler", closeBulkMessage);
				}
				catch (Exception)
				{
					throw;
				}
			}
		}

		/// <summary>
		/// Delivered and HasRead codes map to their SmsStatus ids; any other code, null included,
		/// maps to NotDelivered.
		/// </summary>
		private Guid GetSmsStatus(string messageStatus)
		{
			Guid result;
			if (messageStatus == BpmConstants.ViberStatus.Delivered)
			{
				result = BpmConstants.SmsStatus.Delivered;
			}
			else if (messageStatus == BpmConstants.ViberStatus.HasRead)
			{
				result = BpmConstants.SmsStatus.HasRead;
			}
			else
			{
				result = BpmConstants.SmsStatus.NotDelivered;
			}

			return result;
		}
	}
}
