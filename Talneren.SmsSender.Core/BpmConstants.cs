/*
 * Holds shared constants: lookup record ids for bulk, SMS and channel statuses and for
 * communication types; schema and table names; and maps from lookup record ids to SMPP enum values
 * (interface version, numbering plan, type of number, data coding) and to number usage types.
 * BulkStatusUpdater compares incoming status codes with ViberStatus, then writes SmsStatus and
 * BulkStatus ids back.
 */
using System;
using System.Collections.Generic;
using Talneren.SmsSender.Core.Enums.Smpp;

namespace Talneren.SmsSender.Core
{
	public static class BpmConstants
	{
		public static class Schema
		{
			public static readonly string Account = "Account";
			public static readonly string Contact = "Contact";
		}

		/// <summary>
		/// Lookup record ids of bulk mailing statuses; BulkStatusUpdater writes Closed once a
		/// bulk's counter reports all messages finished.
		/// </summary>
		public static class BulkStatus
		{
			public static readonly Guid Sent = new Guid("4262E538-3579-4EB3-AC2A-8845A01C17C6");
			public static readonly Guid Sending = new Guid("B42A8F67-72D1-4807-8ECC-A6B2A5CBEF70");
			public static readonly Guid Stopped = new Guid("40C28C11-125C-440A-879F-4115DBE980AA");
			public static readonly Guid Closed = new Guid("B4F03D5A-C5BA-40A3-B32F-49655CF73D1B");
			public static readonly Guid Planned = new Guid("8C248AB8-E46A-4544-B3A1-C89C5696E53E");
		}

		/// <summary>
		/// Status codes kept as strings and compared with MessageInfoDto.Status: "2" maps to
		/// SmsStatus.Delivered, "9" to SmsStatus.HasRead, and any other code to NotDelivered.
		/// </summary>
		public static class ViberStatus
		{
			public static string Delivered = "2";
			public static string HasRead = "9";
		}

		/// <summary>
		/// Lookup record ids of per-recipient message statuses, written to the audience row's
		/// SmrStatusId column.
		/// </summary>
		public static class SmsStatus
		{
			public static readonly Guid New = new Guid("36FC67C2-DCA2-47C5-9BF5-1165CF5C1C99");
			public static readonly Guid Sent = new Guid("4BB81E8E-8CAE-4E8B-8A1A-8C00FA1090BB");
			public static readonly Guid Queue = new Guid("B1C74BAF-B443-4534-9B80-B9E12FDFDE98");
			public static readonly Guid Delivered = new Guid("FDA8E71A-306B-4AF4-AF71-EE067EF46619");
			public static readonly Guid NotDelivered = new Guid("90CB2765-CA40-43FA-9F06-51627360166D");
			public static readonly Guid Rejected = new Guid("E0CB308E-AE9B-4FA9-91AE-4BBFAABBE0DA");
			public static readonly Guid Forbidden = new Guid("33C44372-DEB1-4745-9A76-5A6BDD9AC21B");
			public static readonly Guid PhoneIsEmpty = new Guid("8C0A8411-D27A-472D-96F2-2F5DB44AD23A");
			public static readonly Guid HasRead = new Guid("F0286D5A-DE93-494B-9012-FA14A74BB6C4");
			public static readonly Guid OutOfSentLimit = new Guid("C2D49FD1-F951-455A-83E2-1BA931F49921");
		}

		public static class SendingChannel
		{
			public static readonly Guid Sms = new Guid("79959DCD-E26A-436E-83C5-1F0680629E6B");
			public static readonly Guid Viber = new Guid("93CF5360-07C1-4BF6-9A2B-224301D50456");
		}

		public static class Table
		{
			public static readonly string SmrBulkSmsAudience = "SmrBulkSmsAudience";
			public static readonly string SmrBulkSms = "SmrBulkSMS";
		}

		/// <summary>
		/// Being const, this value is compiled into each assembly that uses it, so changing it
		/// needs those assemblies rebuilt.
		/// </summary>
		public const int BatchQuerySize = 500;
		public static readonly string Logger = "SmsSenderLog";
		public static string PTag = "talneren";

		/// <summary>
		/// NumberTypesIds below uses these same ids as keys, so a new communication type also needs
		/// an entry there to be mapped.
		/// </summary>
		public static class CommunicationType
		{
			public static readonly Guid Other = new Guid("21C0D693-9A52-43FA-B7F1-C6D8B53975D4");
			public static readonly Guid Mobile = new Guid("D4A2DC80-30CA-DF11-9B2A-001D60E938C6");
			public static readonly Guid Business = new Guid("3DDDB3CC-53EE-49C4-A71F-E9E257F59E49");
		}

		/// <summary>
		/// These four dictionaries turn stored lookup record ids into SMPP enum values. Indexing
		/// with an unlisted id throws KeyNotFoundException, while TryGetValue returns false.
		/// </summary>
		public static readonly Dictionary<Guid, InterfaceVersion> Versions = new Dictionary<Guid, InterfaceVersion> {
				{ new Guid("CEDD5987-96A7-450E-90F3-C70C9DE3FEB6"), InterfaceVersion.V33 },
				{ new Guid("783DDDE5-D4B5-460A-B5E4-6321F988FF6B"), InterfaceVersion.V34 }
		};

		public static readonly Dictionary<Guid, NumberingPlanIndicator> Npis = new Dictionary<Guid, NumberingPlanIndicator> {
				{ new Guid("22B580AF-C52E-4FDE-BB60-B5625A44E2CF"), NumberingPlanIndicator.Unknown },
				{ new Guid("552AE25D-1D98-46CE-84FE-27FBFCC69E76"), NumberingPlanIndicator.ISDN },
				{ new Guid("F89A2483-0A01-4D39-81C0-32420EEA4309"), NumberingPlanIndicator.PrivateNumber },
				{ new Guid("226DAD12-F9B6-40D4-8CE8-9EB2F546C405"), NumberingPlanIndicator.DATA },
				{ new Guid("7F2CBBA1-F1EC-4C4C-B415-562CC92F94F1"), NumberingPlanIndicator.NationalNumber }
		};

		public static readonly Dictionary<Guid, TypeOfNumber> Tons = new Dictionary<Guid, TypeOfNumber> {
				{ new Guid("6D2B1D02-ABAE-4CA6-83B1-567566645AA0"), TypeOfNumber.Unknown },
				{ new Guid("D6570A0B-C26A-4D3D-9DA2-75098A79BA93"), TypeOfNumber.International },
				{ new Guid("678784EF-9055-4274-AFA4-6AD5798F5AA6"), TypeOfNumber.National },
				{ new Guid("4C9EE77F-6682-4D1A-BE5D-8BE37EBE4EDB"), TypeOfNumber.NetworkSpecific },
				{ new Guid("8A63BEF8-4901-4D8B-B941-BC10B738764F"), TypeOfNumber.Subscriber },
				{ new Guid("9B28161D-4754-4A4A-AAB2-5B0AD382399B"), TypeOfNumber.Alphanumeric },
				{ new Guid("CACC65F6-8D81-495F-8EDF-CFF804A6EA3F"), TypeOfNumber.Abbreviated }
		};

		public static readonly Dictionary<Guid, DataCoding> Encodings = new Dictionary<Guid, DataCoding> {
				{ new Guid("20A1901A-DA8C-46BE-AB86-0CBEC1B9944F"), DataCoding.Default },
				{ new Guid("094CBD77-92B4-4134-9E35-56230717135A"), DataCoding.IA5 },
				{ new Guid("26EEEE0D-E2E3-4E4C-9B87-2129C6CEEF1D"), DataCoding.Latin1 },
				{ new Guid("67608F1C-D05E-4F20-B7DD-6A3E96E9C74F"), DataCoding.Unicode }
		};

		/// <summary>
		/// Turns a communication type id into a UsingNumberTypes value, keyed by the
		/// CommunicationType constants above.
		/// </summary>
		public static readonly Dictionary<Guid, Enums.UsingNumberTypes> NumberTypesIds 
			= new Dictionary<Guid, Enums.UsingNumberTypes> {
				{ CommunicationType.Other, Enums.UsingNumberTypes.Other },
				{ CommunicationType.Business, Enums.UsingNumberTypes.Business },
				{ CommunicationType.Mobile, Enums.UsingNumberTypes.Mobile }
		};
	}
}
