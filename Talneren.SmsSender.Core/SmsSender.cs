/*
 * Builds the SMS helpers from one UserConnection: data storage, status updater, macro constructor
 * and validator, and message constructor. It keeps them alongside the injected notification
 * channel. Macro validation checks the text against the Contact and Account schemas.
 */
using System;
using System.Collections.Generic;

using BPMSoft.Core;

using BPMSoft.Core.DB;
using BPMSoft.Core.Entities;

using Talneren.SmsSender.Core.Enums;
using Talneren.SmsSender.Core.Message;

namespace Talneren.SmsSender.Core 
{
	public class SmsSender
	{
		private readonly UserConnection _userConnection;
		private readonly DataStorage _dataStorage;
		private readonly StatusUpdater _statusUpdater;
		private readonly BpmMacrosConstructor _macrosConstructor;
		private readonly BpmMacrosValidator _macrosValidator;
		private readonly MessageConstructor _messageConstructor;
		private readonly INotificationChannel _notificationChannel;

		public SmsSender(UserConnection userConnection, INotificationChannel notificationChannel) 
		{
			_userConnection = userConnection;
			// Created once per sender and passed only to the macros constructor; it is not kept as
			// a field.
			var macrosEngine = new MacrosEngine(userConnection);
			_dataStorage = new DataStorage(userConnection);
			_statusUpdater = new StatusUpdater(userConnection);
			_macrosConstructor = new BpmMacrosConstructor(userConnection, macrosEngine);
			_macrosValidator = new BpmMacrosValidator(userConnection);
			_messageConstructor = new MessageConstructor();
			_notificationChannel = notificationChannel;
		}
		 
		private void CloseBulk(Guid bulkId)
		{
		}

		/// <summary>
		/// Checks the macros in the text against the Contact and Account schemas only. The result
		/// lists columns and settings that were not found, and its Success is true only when both
		/// lists are empty.
		/// </summary>
		public ValidateMacrosResult ValidateMacros(string text)
		{
			var schemas = new List<string>
			{
				BpmConstants.Schema.Contact,
				BpmConstants.Schema.Account
			};
			return _macrosValidator.ValidateMacros(schemas, text);
		}


		private void SendBulk(IProviderConnection connection, BulkProperties bulkInfo,
			List<AudienceProperties> allAudience, bool cascadeSend = false, Guid? campaignId = null) 
		{
		}


		public StartBulkStatus StartBulk(Guid bulkId, bool cascade = false, List<Guid> audienceIds = null, 
			Guid? campaignId = null, Guid? campaignSessionId = null) 
		{
			return StartBulkStatus.ProviderNotActive;
		}

		public TestMessageStatus SendTestMessage(Guid bulkId, string phone, Guid contactId) 
		{
			return TestMessageStatus.ProviderNotActive;
		}

		public void SendContactSms(ContactSmsProperties contactSmsProperties) {

		}

		public StartBulkStatus SendActionPanelSms(ActionPanelSmsProperties communicationPanelSmsProperties)
		{
			return StartBulkStatus.ConnectionClosed;
		}

		public void CancelBulk(Guid bulkId) 
		{

		}

		private void ContinueBulk(BulkProperties bulkInfo)
		{

        }
	}
}
