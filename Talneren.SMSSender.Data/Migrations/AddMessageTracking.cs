/*
 * Moves the schema forward in one step: Up adds nullable date, text and uuid columns to
 * SMSMessages, adds two non-nullable boolean columns to SmppSmsProviderLogs, and flips the
 * nullability of one date column and six uuid key columns. Down mirrors Up step for step: it drops
 * what Up added and swaps nullable and oldNullable on every altered column. EF Core calls Up when
 * the migrator reaches this migration's id and then records that id in its migrations history
 * table, so neither method is called directly.
 */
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
        /// <summary>
        /// Added columns come first, then the alterations. EF Core runs a migration inside a
        /// transaction, and PostgreSQL DDL is transactional, so if any step fails, none of Up's
        /// changes stay.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable with no default, so rows already in SMSMessages get NULL here; the same
            // holds for the next six added columns.
            migrationBuilder.AddColumn<DateTime>(
                name: "DeliveryDate",
                table: "SMSMessages",
                type: "timestamp without time zone",
                nullable: true);

            migrationBuilder.AddColumn<DateTime>(
                name: "LastUpdatedTime",
                table: "SMSMessages",
                type: "timestamp without time zone",
                nullable: true);

            migrationBuilder.AddColumn<DateTime>(
                name: "SentDate",
                table: "SMSMessages",
                type: "timestamp without time zone",
                nullable: true);

            migrationBuilder.AddColumn<DateTime>(
                name: "SentToCreatioTime",
                table: "SMSMessages",
                type: "timestamp without time zone",
                nullable: true);

            // PostgreSQL text has no length limit, so an error message of any size fits.
            migrationBuilder.AddColumn<string>(
                name: "ErrorMessage",
                table: "SMSMessages",
                type: "text",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "SourceAddress",
                table: "SMSMessages",
                type: "text",
                nullable: true);

            // Only a column is added: no index or foreign key is created for SmsBulkId, so the
            // database does not check its value against any other table.
            migrationBuilder.AddColumn<Guid>(
                name: "SmsBulkId",
                table: "SMSMessages",
                type: "uuid",
                nullable: true);

            // Dropping NOT NULL cannot fail on existing data, and existing values stay as they
            // are.
            migrationBuilder.AlterColumn<DateTime>(
                name: "ReadDate",
                table: "SMSMessages",
                type: "timestamp without time zone",
                nullable: true,
                oldNullable: false);

            // SET NOT NULL with no default: PostgreSQL refuses it while any SMSMessages row has a
            // NULL SmsStatusId, so such rows need a value before Up runs. The same holds for the
            // five key columns altered below.
            migrationBuilder.AlterColumn<Guid>(
                name: "SmsStatusId",
                table: "SMSMessages",
                type: "uuid",
                nullable: false,
                oldNullable: true);

            migrationBuilder.AlterColumn<Guid>(
                name: "SmppNPIId",
                table: "SmppSMSProviders",
                type: "uuid",
                nullable: false,
                oldNullable: true);

            migrationBuilder.AlterColumn<Guid>(
                name: "SmppTONId",
                table: "SmppSMSProviders",
                type: "uuid",
                nullable: false,
                oldNullable: true);

            migrationBuilder.AlterColumn<Guid>(
                name: "SmppVersionId",
                table: "SmppSMSProviders",
                type: "uuid",
                nullable: false,
                oldNullable: true);

            migrationBuilder.AlterColumn<Guid>(
                name: "SmsEncodingId",
                table: "SmppSMSProviders",
                type: "uuid",
                nullable: false,
                oldNullable: true);

            // defaultValue false fills every existing log row, which a non-nullable column added
            // to a table that already has rows needs.
            migrationBuilder.AddColumn<bool>(
                name: "IsConnectionOpened",
                table: "SmppSmsProviderLogs",
                type: "boolean",
                nullable: false,
                defaultValue: false);

            // Like IsConnectionOpened, existing rows start with false here.
            migrationBuilder.AddColumn<bool>(
                name: "SentToCreatio",
                table: "SmppSmsProviderLogs",
                type: "boolean",
                nullable: false,
                defaultValue: false);

            migrationBuilder.AlterColumn<Guid>(
                name: "ProviderId",
                table: "SmppSmsProviderLogs",
                type: "uuid",
                nullable: false,
                oldNullable: true);
        }

        /// <summary>
        /// Dropping a column discards its data, so running Up again after Down starts the added
        /// columns empty.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "DeliveryDate",
                table: "SMSMessages");

            migrationBuilder.DropColumn(
                name: "LastUpdatedTime",
                table: "SMSMessages");

            migrationBuilder.DropColumn(
                name: "SentDate",
                table: "SMSMessages");

            migrationBuilder.DropColumn(
                name: "SentToCreatioTime",
                table: "SMSMessages");

            migrationBuilder.DropColumn(
                name: "ErrorMessage",
                table: "SMSMessages");

            migrationBuilder.DropColumn(
                name: "SourceAddress",
                table: "SMSMessages");

            migrationBuilder.DropColumn(
                name: "SmsBulkId",
                table: "SMSMessages");

            // Making ReadDate non-nullable again fails while any row holds a NULL ReadDate, which
            // Up allowed.
            migrationBuilder.AlterColumn<DateTime>(
                name: "ReadDate",
                table: "SMSMessages",
                type: "timestamp without time zone",
                nullable: false,
                oldNullable: true);

            // Back to nullable: this reversal and the five after it cannot fail on data.
            migrationBuilder.AlterColumn<Guid>(
                name: "SmsStatusId",
                table: "SMSMessages",
                type: "uuid",
                nullable: true,
                oldNullable: false);

            migrationBuilder.AlterColumn<Guid>(
                name: "SmppNPIId",
                table: "SmppSMSProviders",
                type: "uuid",
                nullable: true,
                oldNullable: false);

            migrationBuilder.AlterColumn<Guid>(
                name: "SmppTONId",
                table: "SmppSMSProviders",
                type: "uuid",
                nullable: true,
                oldNullable: false);

            migrationBuilder.AlterColumn<Guid>(
                name: "SmppVersionId",
                table: "SmppSMSProviders",
                type: "uuid",
                nullable: true,
                oldNullable: false);

            migrationBuilder.AlterColumn<Guid>(
                name: "SmsEncodingId",
                table: "SmppSMSProviders",
                type: "uuid",
                nullable: true,
                oldNullable: false);

            migrationBuilder.DropColumn(
                name: "IsConnectionOpened",
                table: "SmppSmsProviderLogs");

            migrationBuilder.DropColumn(
                name: "SentToCreatio",
                table: "SmppSmsProviderLogs");

            migrationBuilder.AlterColumn<Guid>(
                name: "ProviderId",
                table: "SmppSmsProviderLogs",
                type: "uuid",
                nullable: true,
                oldNullable: false);
        }
    }
}
