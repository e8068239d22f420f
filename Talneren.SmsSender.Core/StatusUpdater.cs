/*
 * Writes SMS status changes to the SmrContactSms, SmrBulkSmsAudience and SmrBulkSMS tables using
 * the platform Update query builder. Contact and audience status updates leave rows already in
 * Delivered untouched, so a late report does not overwrite a delivery. Read marks skip rows
 * already in HasRead, so a repeated read report does not rewrite the read date. Single-row methods
 * return the integer that Execute gives back.
 */
using System;
using System.Collections.Generic;

using BPMSoft.Core;
using BPMSoft.Core.DB;

namespace Talneren.SmsSender.Core
{
	public class StatusUpdater
	{
		private readonly UserConnection _userConnection;
		/// <summary>
		/// Serializes the two SmrContactSms updates within this instance only; the audience and
		/// bulk updates run without it.
		/// </summary>
		private readonly object _lockObject = new object();

		public StatusUpdater(UserConnection userConnection)
		{
			_userConnection = userConnection;
		}

		public int UpdateContactSmsStatus(Guid contactSmsId, Guid statusId, string providerMessageId = null) 
		{
			lock (_lockObject)
			{
				var update = new Update(_userConnection, "SmrContactSms")
					.Set("SmrStatusId", Column.Parameter(statusId));
				// A null or empty provider id leaves the stored SmrProviderMessageId as it was.
				if (!string.IsNullOrEmpty(providerMessageId))
				{
					update.Set("SmrProviderMessageId", Column.Parameter(providerMessageId));
				}
				return update
					.Where("Id").IsEqual(Column.Parameter(contactSmsId))
					.And("SmrStatusId")
					.IsNotEqual(Column.Parameter(BpmConstants.SmsStatus.Delivered))
					.Execute();
			}
		}

		public int UpdateAudienceStatus(Guid audienceId, Guid statusId, string providerMessageId = null)
		{
			var update = new Update(_userConnection, "SmrBulkSmsAudience")
				.Set("SmrStatusId", Column.Parameter(statusId));
			if (!string.IsNullOrEmpty(providerMessageId))
			{
				update.Set("SmrProviderMessageId", Column.Parameter(providerMessageId));
			}
			return update
				.Where("Id").IsEqual(Column.Parameter(audienceId))
				.And("SmrStatusId")
				.IsNotEqual(Column.Parameter(BpmConstants.SmsStatus.Delivered))
				.Execute();
		}

		/// <summary>
		/// Matches the row by provider message id rather than record id, so it can only match after
		/// an earlier update has stored that id.
		/// </summary>
		public int SetReadContactSmsStatus(string providerMessageId, DateTime readDate)
		{
			lock (_lockObject)
			{
				return new Update(_userConnection, "SmrContactSms")
					.Set("SmrStatusId", Column.Parameter(BpmConstants.SmsStatus.HasRead))
					.Set("SmrReadDate", Column.Parameter(readDate))
					.Where("SmrProviderMessageId").IsEqual(Column.Parameter(providerMessageId))
					.And("SmrStatusId")
					.IsNotEqual(Column.Parameter(BpmConstants.SmsStatus.HasRead))
					.Execute();
			}
		}

		public int SetReadAudienceStatus(string providerMessageId, DateTime readDate)
		{
			return new Update(_userConnection, "SmrBulkSmsAudience")
				.Set("SmrStatusId", Column.Parameter(BpmConstants.SmsStatus.HasRead))
				.Set("SmrReadDate", Column.Parameter(readDate))
				.Where("SmrProviderMessageId").IsEqual(Column.Parameter(providerMessageId))
				.And("SmrStatusId")
				.IsNotEqual(Column.Parameter(BpmConstants.SmsStatus.HasRead))
				.Execute();
		}

		/// <summary>
		/// Sends the ids in portions of BatchQuerySize. With a size of 100 and 250 ids, it runs
		/// three updates of 100, 100 and 50. The trailing check runs nothing when the list is empty
		/// or its count is an exact multiple of the size.
		/// </summary>
		public void UpdateAudienceStatus(IList<Guid> audienceIds, Guid statusId) 
		{
			var portion = new List<Guid>(BpmConstants.BatchQuerySize);
			foreach (var item in audienceIds)
			{
				portion.Add(item);
				if (portion.Count == BpmConstants.BatchQuerySize)
				{
					GetUpdateAudienceStatusQuery(portion, statusId).Execute();
					// Cleared only after Execute, because the query was built from this same list.
					portion.Clear();
				}
			}
			if (portion.Count > 0)
			{
				GetUpdateAudienceStatusQuery(portion, statusId).Execute();
			}
		}

		private Query GetUpdateAudienceStatusQuery(IList<Guid> audienceIds, Guid statusId)
		{
			return new Update(_userConnection, "SmrBulkSmsAudience")
				.Set("SmrStatusId", Column.Parameter(statusId))
				.Where("SmrStatusId")
				.IsNotEqual(Column.Parameter(BpmConstants.SmsStatus.Delivered))
				.And("Id")
				.In(Column.Parameters(audienceIds));
		}

		/// <summary>
		/// Stamps SmrSendDueDate with UTC now when the bulk becomes Sent or Closed. It stamps
		/// SmrSendStartDate when the bulk becomes Sending outside a cascade send, so a cascade
		/// keeps the first start time. Other statuses change only SmrStatusId.
		/// </summary>
		public int UpdateBulkStatus(Guid bulkId, Guid statusId, bool cascadeSend = false) 
		{
			var update = new Update(_userConnection, "SmrBulkSMS")
				.Set("SmrStatusId", Column.Parameter(statusId));
			update.Where("Id").IsEqual(Column.Parameter(bulkId));
			if (statusId == BpmConstants.BulkStatus.Sent || statusId == BpmConstants.BulkStatus.Closed) 
			{
				update.Set("SmrSendDueDate", Column.Parameter(DateTime.UtcNow));
			} 
			else if (statusId == BpmConstants.BulkStatus.Sending && !cascadeSend) 
			{
				update.Set("SmrSendStartDate", Column.Parameter(DateTime.UtcNow));
			}
			return update.Execute();
		}
	}
}
