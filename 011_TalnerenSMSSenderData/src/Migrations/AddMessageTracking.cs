using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Talneren.SMSSender.Data.Context;

namespace Talneren.SMSSender.Data.Migrations
{
    /// <summary>
    /// The columns that the model has between InitialCreate and AddProtocolsMigration: message
    /// dates, errors, bulk and CRM tracking, provider log flags, and the required lookup keys.
    /// </summary>
    [DbContext(typeof(ApplicationContext))]
    [Migration("20220301000000_AddMessageTracking")]
    public class AddMessageTracking : Migration
    {
        private static readonly string[] MessageDates = { "DeliveryDate", "LastUpdatedTime", "SentDate", "SentToCreatioTime" };
        private static readonly string[] ProviderLookups = { "SmppNPIId", "SmppTONId", "SmppVersionId", "SmsEncodingId" };

        protected override void Up(MigrationBuilder migrationBuilder)
        {
            foreach (var column in MessageDates)
            {
                migrationBuilder.AddColumn<DateTime>(column, "SMSMessages", "timestamp without time zone", nullable: true);
            }
            migrationBuilder.AddColumn<string>("ErrorMessage", "SMSMessages", "text", nullable: true);
            migrationBuilder.AddColumn<string>("SourceAddress", "SMSMessages", "text", nullable: true);
            migrationBuilder.AddColumn<Guid>("SmsBulkId", "SMSMessages", "uuid", nullable: true);
            migrationBuilder.AlterColumn<DateTime>("ReadDate", "SMSMessages", "timestamp without time zone", nullable: true, oldNullable: false);
            migrationBuilder.AlterColumn<Guid>("SmsStatusId", "SMSMessages", "uuid", nullable: false, oldNullable: true);

            foreach (var column in ProviderLookups)
            {
                migrationBuilder.AlterColumn<Guid>(column, "SmppSMSProviders", "uuid", nullable: false, oldNullable: true);
            }

            migrationBuilder.AddColumn<bool>("IsConnectionOpened", "SmppSmsProviderLogs", "boolean", nullable: false, defaultValue: false);
            migrationBuilder.AddColumn<bool>("SentToCreatio", "SmppSmsProviderLogs", "boolean", nullable: false, defaultValue: false);
            migrationBuilder.AlterColumn<Guid>("ProviderId", "SmppSmsProviderLogs", "uuid", nullable: false, oldNullable: true);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            foreach (var column in MessageDates)
            {
                migrationBuilder.DropColumn(column, "SMSMessages");
            }
            migrationBuilder.DropColumn("ErrorMessage", "SMSMessages");
            migrationBuilder.DropColumn("SourceAddress", "SMSMessages");
            migrationBuilder.DropColumn("SmsBulkId", "SMSMessages");
            migrationBuilder.AlterColumn<DateTime>("ReadDate", "SMSMessages", "timestamp without time zone", nullable: false, oldNullable: true);
            migrationBuilder.AlterColumn<Guid>("SmsStatusId", "SMSMessages", "uuid", nullable: true, oldNullable: false);

            foreach (var column in ProviderLookups)
            {
                migrationBuilder.AlterColumn<Guid>(column, "SmppSMSProviders", "uuid", nullable: true, oldNullable: false);
            }

            migrationBuilder.DropColumn("IsConnectionOpened", "SmppSmsProviderLogs");
            migrationBuilder.DropColumn("SentToCreatio", "SmppSmsProviderLogs");
            migrationBuilder.AlterColumn<Guid>("ProviderId", "SmppSmsProviderLogs", "uuid", nullable: true, oldNullable: false);
        }
    }
}
