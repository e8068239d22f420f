/*
 * Holds the fixed identifiers and lookup tables that the SMS sender shares, grouped into nested
 * static classes and dictionaries. Status, channel, protocol and communication-type values are
 * Guids. Four dictionaries turn a stored Guid into an SMPP setting: interface version, numbering
 * plan, type of number and data coding. The rest are plain values: Viber status codes as text,
 * connection-state labels, a tag, a logger name and a batch size.
 */
using System;
using System.Collections.Generic;
using Talneren.SMSSender.SmppSender.Connection;

namespace Talneren.SMSSender.Constants
{
    public static class SmsConstants
    {
        /// <summary>
        /// Unlike the Guid sets below, these codes are strings, so they match text such as "2" or
        /// "9" only by exact string comparison.
        /// </summary>
        public static class ViberStatus
        {
            public static string Delivered = "2";
            public static string HasRead = "9";
        }

        public static class SmsStatus
        {
            /// <summary>
            /// Each status is a distinct Guid parsed once from its literal when the class is first
            /// used, so values compare by Guid equality, not by text.
            /// </summary>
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

        public static class Protocol
        {
            /// <summary>
            /// Written in lower case, unlike the other literals; the Guid constructor parses hex
            /// digits without regard to case, so this makes no difference to equality.
            /// </summary>
            public static readonly Guid Http = new Guid("67a0e903-bdeb-4d8a-a884-37c9a18051d3");
            public static readonly Guid Smpp = new Guid("8ef33704-59e5-4d0e-90e8-20b0d0f80983");
        }

        public static class CommunicationType
        {
            public static readonly Guid Other = new Guid("21C0D693-9A52-43FA-B7F1-C6D8B53975D4");
            public static readonly Guid Mobile = new Guid("D4A2DC80-30CA-DF11-9B2A-001D60E938C6");
            public static readonly Guid Business = new Guid("3DDDB3CC-53EE-49C4-A71F-E9E257F59E49");
        }

        /// <summary>
        /// Maps a stored Guid to an SMPP interface version. Only two keys exist, so indexing with
        /// any other Guid throws KeyNotFoundException, while TryGetValue returns false.
        /// </summary>
        public static readonly Dictionary<Guid, InterfaceVersion> Versions = new Dictionary<Guid, InterfaceVersion>
        {
            { new Guid("CEDD5987-96A7-450E-90F3-C70C9DE3FEB6"), InterfaceVersion.V33 },
            { new Guid("783DDDE5-D4B5-460A-B5E4-6321F988FF6B"), InterfaceVersion.V34 }
        };

        /// <summary>
        /// Same Guid-to-enum lookup for the numbering plan indicator, with five entries; a Guid not
        /// listed here has no mapping.
        /// </summary>
        public static readonly Dictionary<Guid, NumberingPlanIndicator> Npis =
            new Dictionary<Guid, NumberingPlanIndicator>
            {
                { new Guid("22B580AF-C52E-4FDE-BB60-B5625A44E2CF"), NumberingPlanIndicator.Unknown },
                { new Guid("552AE25D-1D98-46CE-84FE-27FBFCC69E76"), NumberingPlanIndicator.Isdn },
                { new Guid("F89A2483-0A01-4D39-81C0-32420EEA4309"), NumberingPlanIndicator.National },
                { new Guid("226DAD12-F9B6-40D4-8CE8-9EB2F546C405"), NumberingPlanIndicator.Data },
                { new Guid("7F2CBBA1-F1EC-4C4C-B415-562CC92F94F1"), NumberingPlanIndicator.Internet },
            };

        /// <summary>
        /// Seven entries, one per listed TypeOfNumber member, keyed by their stored Guids.
        /// </summary>
        public static readonly Dictionary<Guid, TypeOfNumber> Tons = new Dictionary<Guid, TypeOfNumber>
        {
            { new Guid("6D2B1D02-ABAE-4CA6-83B1-567566645AA0"), TypeOfNumber.Unknown },
            { new Guid("D6570A0B-C26A-4D3D-9DA2-75098A79BA93"), TypeOfNumber.International },
            { new Guid("678784EF-9055-4274-AFA4-6AD5798F5AA6"), TypeOfNumber.National },
            { new Guid("4C9EE77F-6682-4D1A-BE5D-8BE37EBE4EDB"), TypeOfNumber.NetworkSpecific },
            { new Guid("8A63BEF8-4901-4D8B-B941-BC10B738764F"), TypeOfNumber.SubscriberNumber },
            { new Guid("9B28161D-4754-4A4A-AAB2-5B0AD382399B"), TypeOfNumber.Aphanumeric },
            { new Guid("CACC65F6-8D81-495F-8EDF-CFF804A6EA3F"), TypeOfNumber.Abbreviated }
        };

        /// <summary>
        /// Picks the SMPP data coding for a stored Guid. Four codings are listed: SmscDefault,
        /// Ascii, Latin1 and Ucs2.
        /// </summary>
        public static readonly Dictionary<Guid, DataCoding> Encodings = new Dictionary<Guid, DataCoding>
        {
            { new Guid("20A1901A-DA8C-46BE-AB86-0CBEC1B9944F"), DataCoding.SmscDefault },
            { new Guid("094CBD77-92B4-4134-9E35-56230717135A"), DataCoding.Ascii },
            { new Guid("26EEEE0D-E2E3-4E4C-9B87-2129C6CEEF1D"), DataCoding.Latin1 },
            { new Guid("67608F1C-D05E-4F20-B7DD-6A3E96E9C74F"), DataCoding.Ucs2 }
        };

        /// <summary>
        /// Turns a numeric connection state into display text. Keys run 1 to 3 only, so a value
        /// such as 0 or 4 has no entry.
        /// </summary>
        public static readonly Dictionary<int, string> ConnectionState = new Dictionary<int, string>
        {
            { 1, "Connected" },
            { 2, "Connecting" },
            { 3, "Closed" }
        };

        public static string PTag = "talneren";

        /// <summary>
        /// Name passed as text to select the sender's logger.
        /// </summary>
        public static readonly string Logger = "SmsSenderLog";

        /// <summary>
        /// A const of 500, so code that references it uses the value directly rather than reading a
        /// field at run time.
        /// </summary>
        public const int BatchQuerySize = 500;
    }
}
