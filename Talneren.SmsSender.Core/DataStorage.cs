/*
 * Reads and writes SMS sending records through BPMSoft Select, Insert and Update queries on the
 * connection given to the constructor. It covers provider connection settings, bulk campaign
 * settings, audience phone numbers and queued messages. Each read opens its own executor and
 * reader in using blocks. Provider rows become SmppProvider objects the same way in three methods,
 * with lookup Ids mapped through BpmConstants. InsertContactSms writes rows in Queue status, and
 * GetNotSendedMessages later reads a bulk's queued SMS-channel rows back as messages.
 */
using System;
using System.Collections.Generic;
using BPMSoft.Core;
using BPMSoft.Core.Configuration;
using BPMSoft.Core.DB;
using Talneren.SmsSender.Core.Enums;
using Talneren.SmsSender.Core.Enums.Smpp;
using Talneren.SmsSender.Core.Message;
using Talneren.SmsSender.IntegrationEvents.Viber;

namespace Talneren.SmsSender.Core
{
	using System.Data;
	using System.Linq;
	using Enum = System.Enum;

	public class DataStorage
	{
		/// <summary>
		/// Used for every query here, and in InsertContactSms for the current user's contact Id.
		/// </summary>
		private readonly UserConnection _userConnection;

		public DataStorage(UserConnection userConnection)
		{
			_userConnection = userConnection;
		}

		public List<SmppProvider> GetProvidersConnectionProperties()
		{
			// The filter keeps only active providers, so IsActive in every returned object is
			// true.
			var select = new Select(_userConnection)
				.Column("Id").As("ProviderId")
				.Column("SmrHost").As("Host")
				.Column("SmrPort").As("Port")
				.Column("SmrLogin").As("Login")
				.Column("SmrPassword").As("Password")
				.Column("SmrSystemType").As("SystemType")
				.Column("SmrThrottling").As("Speed")
				.Column("SmrActive").As("IsActive")
				.Column("SmrVersionId").As("Version")
				.Column("SmrNPIId").As("NPI")
				.Column("SmrTONId").As("TON")
				.Column("SmrEncodingId").As("Encoding")
				.From("SmrSMSProviders")
				.Where("SmrActive").IsEqual(Column.Parameter(true));

			var providersInfo = new List<SmppProvider>();

			using (var dbExecutor = _userConnection.EnsureDBConnection())
			using (var reader = select.ExecuteReader(dbExecutor))
			{
				// Ordinals are looked up by alias once, before the loop, so the order of the
				// Column calls above does not matter here.
				var providerIdIndex = reader.GetOrdinal("ProviderId");
				var hostIndex = reader.GetOrdinal("Host");
				var portIndex = reader.GetOrdinal("Port");
				var loginIndex = reader.GetOrdinal("Login");
				var passwordIndex = reader.GetOrdinal("Password");
				var systemTypeIndex = reader.GetOrdinal("SystemType");
				var speedIndex = reader.GetOrdinal("Speed");
				var isActiveIndex = reader.GetOrdinal("IsActive");
				var versionIndex = reader.GetOrdinal("Version");
				var npiIndex = reader.GetOrdinal("NPI");
				var tonIndex = reader.GetOrdinal("TON");
				var encodingIndex = reader.GetOrdinal("Encoding");
				while (reader.Read())
				{
					// The four lookup columns (version, NPI, TON, encoding) must hold non-null Ids
					// that have entries in their BpmConstants maps, which turn them into protocol
					// values.
					var provider = new SmppProvider
					{
						Id = reader.GetGuid(providerIdIndex),
						IsActive = reader.GetBoolean(isActiveIndex),
						Properties = new SmppConnectionProperties
						{
							Host = reader.GetString(hostIndex),
							Port = reader.GetInt32(portIndex),
							SystemId = reader.GetString(loginIndex),
							Password = reader.GetString(passwordIndex),
							SystemType = reader.GetString(systemTypeIndex),
							MaxSpeed = (uint)reader.GetInt32(speedIndex),
							Version = BpmConstants.Versions[reader.GetGuid(versionIndex)],
							Npi = BpmConstants.Npis[reader.GetGuid(npiIndex)],
							Ton = BpmConstants.Tons[reader.GetGuid(tonIndex)],
							Encoding = BpmConstants.Encodings[reader.GetGuid(encodingIndex)]
						}
					};
					providersInfo.Add(provider);
				}
			}
			return providersInfo;
		}

		public SmppProvider GetProviderConnectionProperties(Guid providerId)
		{
			// Unlike GetProvidersConnectionProperties, this has no SmrActive filter, so an
			// inactive provider is returned with IsActive false.
			var select = new Select(_userConnection)
				.Column("sp", "Id")
				.Column("sp", "SmrHost").As("Host")
				.Column("sp", "SmrPort").As("Port")
				.Column("sp", "SmrLogin").As("Login")
				.Column("sp", "SmrPassword").As("Password")
				.Column("sp", "SmrSystemType").As("SystemType")
				.Column("sp", "SmrThrottling").As("Speed")
				.Column("sp", "SmrActive").As("IsActive")
				.Column("sp", "SmrVersionId").As("Version")
				.Column("sp", "SmrNPIId").As("NPI")
				.Column("sp", "SmrTONId").As("TON")
				.Column("sp", "SmrEncodingId").As("Encoding")
				.From("SmrSMSProviders").As("sp")
				.Where("sp", "Id")
				.IsEqual(Column.Parameter(providerId));

			using (var dbExecutor = _userConnection.EnsureDBConnection())
			using (var reader = select.ExecuteReader(dbExecutor))
			{
				var providerIdIndex = reader.GetOrdinal("Id");
				var hostIndex = reader.GetOrdinal("Host");
				var portIndex = reader.GetOrdinal("Port");
				var loginIndex = reader.GetOrdinal("Login");
				var passwordIndex = reader.GetOrdinal("Password");
				var systemTypeIndex = reader.GetOrdinal("SystemType");
				var speedIndex = reader.GetOrdinal("Speed");
				var versionIndex = reader.GetOrdinal("Version");
				var npiIndex = reader.GetOrdinal("NPI");
				var tonIndex = reader.GetOrdinal("TON");
				var encodingIndex = reader.GetOrdinal("Encoding");
				var isActiveIndex = reader.GetOrdinal("IsActive");
				// The caller must pass the Id of an existing provider, because the columns below
				// are read as if a row was found.
				reader.Read();
				var provider = new SmppProvider
				{
					Id = reader.GetGuid(providerIdIndex),
					IsActive = reader.GetBoolean(isActiveIndex),
					Properties = new SmppConnectionProperties
					{
						Host = reader.GetString(hostIndex),
						Port = reader.GetInt32(portIndex),
						SystemId = reader.GetString(loginIndex),
						Password = reader.GetString(passwordIndex),
						SystemType = reader.GetString(systemTypeIndex),
						MaxSpeed = (uint)reader.GetInt32(speedIndex),
						Version = BpmConstants.Versions[reader.GetGuid(versionIndex)],
						Npi = BpmConstants.Npis[reader.GetGuid(npiIndex)],
						Ton = BpmConstants.Tons[reader.GetGuid(tonIndex)],
						Encoding = BpmConstants.Encodings[reader.GetGuid(encodingIndex)]
					}
				};
				return provider;
			}
		}

		/// <summary>
		/// Gets information about the bulk campaign.
		/// </summary>
		/// <returns>The information about the bulk campaign.</returns>
		public BulkProperties GetBulkProperties(Guid bulkId)
		{
			// The left joins keep the bulk row when it has no sender name record; that case is
			// handled below with an empty sender name.
			var select = new Select(_userConnection)
				.Column("bs", "SmrProviderId")
				.Column("bs", "SmrSenderNameId")
				.Column("bs", "SmrName").As("Name")
				.Column("sn", "SmrName").As("SmrSenderName")
				.Column("bs", "SmrTemplate")
				.Column("sp", "SmrHost").As("Host")
				.Column("sp", "SmrPort").As("Port")
				.Column("sp", "SmrLogin").As("Login")
				.Column("sp", "SmrPassword").As("Password")
				.Column("sp", "SmrSystemType").As("SystemType")
				.Column("sp", "SmrThrottling").As("Speed")
				.Column("sp", "SmrActive").As("IsActive")
				.Column("sp", "SmrVersionId").As("Version")
				.Column("sp", "SmrNPIId").As("NPI")
				.Column("sp", "SmrTONId").As("TON")
				.Column("sp", "SmrEncodingId").As("Encoding")
				.Column("bs", "SendToViber")
				.Column("bs", "ViberTemplate")
				.Column("bs", "ViberButtonText")
				.Column("bs", "ViberButtonUrl")
				.Column("bs", "ViberImage")
				.Column("bs", "ViberAuthDataId")
				.Column("bs", "ViberImageUrl")
				.Column("bs", "TypeId")
				.Column("bs", "CategoryId")
				.Column("bs", "SmrStatusId")
				.Column("bs", "SmrBulkSession")
				.From("SmrBulkSMS").As("bs")
				.LeftOuterJoin("SmrSenderName").As("sn")
				.On("bs", "SmrSenderNameId").IsEqual("sn", "Id")
				.LeftOuterJoin("SmrSMSProviders").As("sp")
				.On("bs", "SmrProviderId").IsEqual("sp", "Id")
				.Where("bs", "Id")
				.IsEqual(Column.Parameter(bulkId));
			using (var dbExecutor = _userConnection.EnsureDBConnection())
			using (var reader = select.ExecuteReader(dbExecutor))
			{
				var providerIdIndex = reader.GetOrdinal("SmrProviderId");
				var senderNameIdIndex = reader.GetOrdinal("SmrSenderNameId");
				var ourSenderNameIndex = reader.GetOrdinal("SmrSenderName");
				var nameIndex = reader.GetOrdinal("Name");
				var templateIndex = reader.GetOrdinal("SmrTemplate");
				var hostIndex = reader.GetOrdinal("Host");
				var portIndex = reader.GetOrdinal("Port");
				var loginIndex = reader.GetOrdinal("Login");
				var passwordIndex = reader.GetOrdinal("Password");
				var systemTypeIndex = reader.GetOrdinal("SystemType");
				var speedIndex = reader.GetOrdinal("Speed");
				var versionIndex = reader.GetOrdinal("Version");
				var npiIndex = reader.GetOrdinal("NPI");
				var tonIndex = reader.GetOrdinal("TON");
				var encodingIndex = reader.GetOrdinal("Encoding");
				var isActiveIndex = reader.GetOrdinal("IsActive");
				// Columns from SendToViber onward are read by position, so positions 16 to 26 must
				// follow the order of the Column calls. For example, 16 is SendToViber, 25 is
				// SmrStatusId and 26 is SmrBulkSession, the last column.
				reader.Read();
				// A bulk without a sender name gets string.Empty as SenderName instead of the
				// joined name.
				var isSenderNameNull = reader.IsDBNull(senderNameIdIndex);
				// LastSession is the value stored in SmrBulkSession, which SetBulkSession writes.
				// CurrentSession is a new Guid on each call, so two calls for the same bulk give
				// different current sessions.
				var bulkProperties = new BulkProperties
				{
					Id = bulkId,
					Session = new Message.BulkSession
					{
						Id = bulkId.ToString(),
						LastSession = reader.GetString(26),
						CurrentSession = Guid.NewGuid().ToString()
					},
					SenderName = isSenderNameNull
						? string.Empty
						: reader.GetString(ourSenderNameIndex),
					Name = reader.GetString(nameIndex),
					Template = reader.GetString(templateIndex),
					Provider = new SmppProvider
					{
						Id = reader.GetGuid(providerIdIndex),
						IsActive = reader.GetBoolean(isActiveIndex),
						Properties = new SmppConnectionProperties
						{
							Host = reader.GetString(hostIndex),
							Port = reader.GetInt32(portIndex),
							SystemId = reader.GetString(loginIndex),
							Password = reader.GetString(passwordIndex),
							SystemType = reader.GetString(systemTypeIndex),
							MaxSpeed = (uint)reader.GetInt32(speedIndex),
							Version = BpmConstants.Versions[reader.GetGuid(versionIndex)],
							Npi = BpmConstants.Npis[reader.GetGuid(npiIndex)],
							Ton = BpmConstants.Tons[reader.GetGuid(tonIndex)],
							Encoding = BpmConstants.Encodings[reader.GetGuid(encodingIndex)]
						}
					},
					SendToViber = reader.GetBoolean(16),
					Status = reader.GetGuid(25),
				};
				// Viber settings are read only when SendToViber is set. The auth data comes from a
				// separate query through GetViberAuthData and is null when no
				// ZagruzkaViberAuthData row matches.
				if(bulkProperties.SendToViber)
				{
					bulkProperties.ViberSettings = new ViberSettings
					{
						Template = reader.GetString(17),
						ButtonText = reader.GetString(18),
						ButtonUrl = reader.GetString(19),
						Image = reader.IsDBNull(20) ? Guid.Empty : reader.GetGuid(20),
						AuthData = GetViberAuthData(reader.GetGuid(21)),
						ImageUrl =reader.GetString(22)
					};
				}
				// Type and Category are assigned only when their columns are not null; otherwise
				// they keep the values BulkProperties starts with.
				if (!reader.IsDBNull(23))
				{
					bulkProperties.Type = reader.GetGuid(23);
				}
				if (!reader.IsDBNull(24))
				{
					bulkProperties.Category = reader.GetGuid(24);
				}
				return bulkProperties;
			}
		}

		/// <summary>
		/// Looks up one auth record by Id, reading columns by position 0 to 2 in the order
		/// selected, and returns null when there is no row.
		/// </summary>
		public ViberAuthData GetViberAuthData(Guid settingId)
		{
			var select = new Select(_userConnection)
				.Column("Login")
				.Column("Password")
				.Column("Name")
				.From("ZagruzkaViberAuthData")
				.Where("Id")
				.IsEqual(Column.Parameter(settingId));
			using (var dbExecutor = _userConnection.EnsureDBConnection())
			using (var reader = select.ExecuteReader(dbExecutor))
			{
				if (reader.Read())
				{
					return new ViberAuthData
					{
						Login = reader.GetString(0),
						Password = reader.GetString(1),
						SenderName = reader.GetString(2)
					};
				}
				return null;
			}
		}

		/// <summary>
		/// Contacts come first in the list, then accounts. Account recipients are added only when
		/// no campaign session is given, since the account query has no session column filter.
		/// </summary>
		public List<AudienceProperties> GetBulkAudience(Guid bulkId, List<Guid> audienceIds = null, Guid? campaignSessionId = default(Guid?))
		{
			var list = GetContactBulkAudience(bulkId, audienceIds, campaignSessionId);
			// Null and Guid.Empty both count as no session.
			if (campaignSessionId == null || campaignSessionId == Guid.Empty)
			{
				var accountList = GetAccountBulkAudience(bulkId, audienceIds);
				list.AddRange(accountList);
			}
			return list;
		}

		public List<AudienceProperties> GetContactBulkAudience(Guid bulkId, List<Guid> audienceIds = null, Guid? campaignSessionId = default(Guid?))
		{
			// The inner join with Contact drops audience rows whose contact does not exist,
			// including account rows whose SmrContactId is null.
			var select = new Select(_userConnection)
				.Column("sa", "Id")
				.Column("sa", "SmrContactId")
				.Column("c", "MobilePhone")
				.Column("c", "DoNotUseSms")
				.From("SmrBulkSmsAudience").As("sa")
				.InnerJoin("Contact").As("c")
				.On("sa", "SmrContactId").IsEqual("c", "Id")
				.Where("sa", "SmrBulkSmsId").IsEqual(Column.Parameter(bulkId));
			// The session filter is applied in SQL, but the audienceIds filter is applied later,
			// in memory, while rows are read.
			if (campaignSessionId != null && campaignSessionId != Guid.Empty)
			{
				select.And("sa", "CampaignSessionId").IsEqual(Column.Parameter(campaignSessionId));
			}
			// Requests no-lock hints, so the read does not wait on locks held by concurrent
			// writers.
			select.SpecifyNoLockHints(true);
			var list = new List<AudienceProperties>();
			using (var dbExecutor = _userConnection.EnsureDBConnection())
			using (var reader = select.ExecuteReader(dbExecutor))
			{
				var audienceIndex = reader.GetOrdinal("Id");
				var contactIndex = reader.GetOrdinal("SmrContactId");
				var phoneIndex = reader.GetOrdinal("MobilePhone");
				var doNotUseSmsIndex = reader.GetOrdinal("DoNotUseSms");
				while (reader.Read())
				{
					var contactId = reader.GetGuid(contactIndex);
					// audienceIds is matched against the contact Id, not the audience row Id. A
					// null list keeps every row, and an empty list keeps none.
					if (audienceIds != null && !audienceIds.Contains(contactId))
					{
						continue;
					}
					// A null MobilePhone becomes an empty string, so the phone is never null.
					var audience = new AudienceProperties
					{
						AudienceId = reader.GetGuid(audienceIndex),
						ContactId = contactId,
						Phone = reader.IsDBNull(phoneIndex) ? "" : reader.GetString(phoneIndex),
						DoNotUseSms = reader.GetBoolean(doNotUseSmsIndex)
					};
					list.Add(audience);
				}
			}
			return list;
		}

		public List<AudienceProperties> GetAccountBulkAudience(Guid bulkId, List<Guid> audienceIds = null)
		{
			// The join condition picks, for each account, the one Mobile AccountCommunication row
			// with the latest ModifiedOn. Because it is an inner join, accounts without a mobile
			// number are dropped, and so are rows with a null SmrAccountId, since AccountId = NULL
			// never matches.
			var select = new Select(_userConnection)
				.Column("sa", "Id")
				.Column("sa", "SmrAccountId")
				.Column("ac", "Number")
				.From("SmrBulkSmsAudience").As("sa")
				.InnerJoin("AccountCommunication").As("ac")
				.On("ac", "Id").IsEqual(
					new Select(_userConnection)
						.Top(1)
						.Column("Id")
						.From("AccountCommunication")
						.Where("AccountId").IsEqual("sa", "SmrAccountId")
						.And("CommunicationTypeId").IsEqual(Column.Parameter(BpmConstants.CommunicationType.Mobile))
						.OrderByDesc("ModifiedOn")
				)
				.Where("sa", "SmrBulkSmsId").IsEqual(Column.Parameter(bulkId));
			select.SpecifyNoLockHints(true);
			var list = new List<AudienceProperties>();
			using (var dbExecutor = _userConnection.EnsureDBConnection())
			using (var reader = select.ExecuteReader(dbExecutor))
			{
				// Columns are read by position: 0 is the audience Id, 1 the account Id and 2 the
				// number. DoNotUseSms is not read for accounts.
				while (reader.Read())
				{
					var accountId = reader.GetGuid(1);
					if (audienceIds != null && !audienceIds.Contains(accountId))
					{
						continue;
					}
					var audience = new AudienceProperties
					{
						AudienceId = reader.GetGuid(0),
						AccountId = accountId,
						Phone = reader.IsDBNull(2) ? "" : reader.GetString(2)
					};
					list.Add(audience);
				}
			}
			return list;
		}

		/// <summary>
		/// Returns set of all contacts phones.
		/// </summary>
		/// <param name="contactId">The id of the contact.</param>
		/// <param name="usingNumberTypes">The role of phone number which should checks.</param>
		/// <param name="useAllNumbers">Checks all contact phone numbers if true.</param>
		public ISet<string> GetContactPhones(Guid contactId, UsingNumberTypes usingNumberTypes = UsingNumberTypes.Mobile |
			UsingNumberTypes.Business | UsingNumberTypes.Other, bool useAllNumbers = true)
		{
			// No ORDER BY is given, so the database decides which rows come first. With
			// useAllNumbers false, that order decides which number of each type is kept.
			var select = new Select(_userConnection)
				.Column("cc", "Number")
				.Column("cc", "CommunicationTypeId")
				.From("ContactCommunication").As("cc")
				.Where("cc", "ContactId").IsEqual(Column.Parameter(contactId));
			// The set removes a number that appears more than once across the contact's
			// communication rows.
			var set = new HashSet<string>();
			using (var dbExecutor = _userConnection.EnsureDBConnection())
			using (var reader = select.ExecuteReader(dbExecutor))
			{
				var numberIndex = reader.GetOrdinal("Number");
				var communicationTypeIndex = reader.GetOrdinal("CommunicationTypeId");
				while (reader.Read())
				{
					var communicationType = reader.GetGuid(communicationTypeIndex);
					// Communication types that are absent from BpmConstants.NumberTypesIds, or
					// whose flag is not requested, are skipped.
					if (BpmConstants.NumberTypesIds.TryGetValue(communicationType, out var phoneNumberType) &&
						usingNumberTypes.HasFlag(phoneNumberType))
					{
						set.Add(reader.GetString(numberIndex));
						if (!useAllNumbers)
						{
							// Removes the flag just matched, so later numbers of that type are
							// skipped. HasFlag above guarantees the bit is set, so subtracting it
							// clears only that bit. For example, with Mobile|Business and rows
							// Mobile A, Mobile B, Business C, the result is {A, C}.
							usingNumberTypes -= phoneNumberType;
						}
					}
				}
			}
			return set;
		}

		/// <summary>
		/// Returns mobile phone of contact.
		/// </summary>
		public string GetContactPhone(Guid contactId)
		{
			var select = new Select(_userConnection)
				.Column("c", "MobilePhone")
				.From("Contact").As("c")
				.Where("c", "Id").IsEqual(Column.Parameter(contactId));
			// Stays empty when no contact has this Id.
			var phone = string.Empty;
			using (var dbExecutor = _userConnection.EnsureDBConnection())
			using (var reader = select.ExecuteReader(dbExecutor))
			{
				var mobileIndex = reader.GetOrdinal("MobilePhone");
				if (reader.Read())
				{
					phone = reader.GetString(mobileIndex);
				}
			}
			return phone;
		}

		/// <summary>
		///  Returns whether sms may be sent to the contact (inverted DoNotUseSms value).
		/// </summary>
		public bool GetContactUseSms(Guid contactId)
		{
			var select = new Select(_userConnection)
				.Column("c", "DoNotUseSms")
				.From("Contact").As("c")
				.Where("c", "Id").IsEqual(Column.Parameter(contactId));
			// useSms holds the DoNotUseSms value and is negated on return. Because it starts true,
			// a missing contact gives false.
			var useSms = true;
			using (var dbExecutor = _userConnection.EnsureDBConnection())
			using (var reader = select.ExecuteReader(dbExecutor))
			{
				var doNotUseSmsIndex = reader.GetOrdinal("DoNotUseSms");
				if (reader.Read())
				{
					useSms = reader.GetBoolean(doNotUseSmsIndex);
				}
			}
			return !useSms;
		}

		/// <summary>
		/// Inserting sms into SmrContactSms.
		/// </summary>
		/// <param name="text">Sms text.</param>
		/// <param name="phone">Phone number.</param>
		/// <param name="contactSmsId">ContactSmsId.</param>
		/// <param name="id">Id of the object linked with phone number.</param>
		/// <param name="schema">Schema name of linked object.</param>
		/// <param name="section">Section name of linked object.</param>
		/// <param name="sectionId">SectionId of linked object.</param>
		/// <param name="audienceId">Audience Id.</param>
		/// <param name="bulkId">Bulk Mail Id.</param>
		/// <param name="campaignId">Communication campaign id.</param>
		/// <param name="sendingChannelId">Messaging channel Id.</param>
		public void InsertContactSms(string text, string phone, Guid contactSmsId, Guid id, string schema, 
			string section = null, string sectionId = null, Guid? audienceId = default(Guid?), 
			Guid? bulkId = default(Guid?), Guid? campaignId = default(Guid?), Guid? sendingChannelId = default(Guid?))
		{
			// Column names are built from schema. For example, schema "Contact" sets SmrContactId
			// to id. The new row always starts in Queue status.
			var insert = new Insert(_userConnection)
				.Into("SmrContactSms")
				.Set("Id", Column.Parameter(contactSmsId))
				.Set("CreatedOn", Column.Parameter(DateTime.UtcNow))
				.Set("ModifiedOn", Column.Parameter(DateTime.UtcNow))
				.Set("CreatedById",
					Column.Parameter(((SysAdminUnit) _userConnection.CurrentUser)
						.ContactId))
				.Set("Smr" + schema + "Id", Column.Parameter(id))
				.Set("SmrPhone", Column.Parameter(phone))
				.Set("SmrStatusId", Column.Parameter(BpmConstants.SmsStatus.Queue))
				.Set("SmrText", Column.Parameter(text));
			// Rows that get a BulkId here, in Queue status and on the Sms channel, are the ones
			// GetNotSendedMessages reads back for that bulk.
			if (bulkId != null && bulkId != Guid.Empty)
			{
				insert.Set("BulkId", Column.Parameter(bulkId));
			}
			// A null or empty channel falls back to BpmConstants.SendingChannel.Sms.
			if (sendingChannelId != null && sendingChannelId != Guid.Empty)
			{
				insert.Set("SendingChannelId", Column.Parameter(sendingChannelId));
			}
			else
			{
				insert.Set("SendingChannelId", Column.Parameter(BpmConstants.SendingChannel.Sms));
			}
			if (campaignId != null && campaignId != Guid.Empty)
			{
				insert.Set("CampaignId", Column.Parameter(campaignId));
			}
			// The section link is written only when both section and sectionId are non-empty, for
			// example section "Order" sets SmrOrderId.
			if (!string.IsNullOrEmpty(section) && !string.IsNullOrEmpty(sectionId))
			{
				insert.Set("Smr" + section + "Id", Column.Parameter(sectionId));
			}
			if (audienceId != null && audienceId != Guid.Empty)
			{
				insert.Set("SmrAudienceId", Column.Parameter(audienceId));
			}
			insert.Execute();
		}

		public IList<IMessage> GetNotSendedMessages(BulkProperties bulkInfo, TypeOfNumber? ton = TypeOfNumber.International,
			NumberingPlanIndicator? npi = NumberingPlanIndicator.Isdn)
		{
			var messages = new List<IMessage>(4);
			// Selects only the bulk's rows that are still in Queue status on the Sms channel.
			// Columns are read below by position 0 to 3 in this order, so SmrAudienceId must be
			// non-null in these rows.
			var select = new Select(_userConnection)
				.Column("Id")
				.Column("SmrPhone")
				.Column("SmrText")
				.Column("SmrAudienceId")
				.From("SmrContactSms")
				.Where("BulkId").IsEqual(Column.Parameter(bulkInfo.Id))
				.And("SmrStatusId").IsEqual(Column.Parameter(BpmConstants.SmsStatus.Queue))
				.And("SendingChannelId").IsEqual(Column.Parameter(BpmConstants.SendingChannel.Sms));
			select.SpecifyNoLockHints(true);
			using (var dbExecutor = _userConnection.EnsureDBConnection())
			using (var reader = select.ExecuteReader(dbExecutor))
			{
				while (reader.Read())
				{
					// Null ton or npi falls back to International and Isdn, both in the
					// constructor and in the properties. Every message shares the same Session
					// object taken from bulkInfo.
					messages.Add(new BulkTextMessage(ton ?? TypeOfNumber.International, npi ?? NumberingPlanIndicator.Isdn)
					{
						BulkId = bulkInfo.Id,
						DestinationAddress = reader.GetString(1),
						SourceAddress = bulkInfo.SenderName,
						Text = reader.GetString(2),
						Session = bulkInfo.Session,
						Type = TextMessageType.Bulk,
						ContactSmsId = reader.GetGuid(0),
						AudienceId = reader.GetGuid(3),
						Ton = ton ?? TypeOfNumber.International,
						Npi = npi ?? NumberingPlanIndicator.Isdn
					} );
				}
			}
			return messages;
		}

		public void SetBulkSession(string sessionId, Guid bulkId)
		{
			// Overwrites the SmrBulkSession value that GetBulkProperties later reads as
			// LastSession.
			new Update(_userConnection, "SmrBulkSMS")
				.Set("SmrBulkSession", Column.Parameter(sessionId))
				.Where("Id").IsEqual(Column.Parameter(bulkId))
				.Execute();
		}
	}
}
