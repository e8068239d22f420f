/*
 * Merges two provider keys on SmppSenderName into one. Up copies SmppSMSProviderId into ProviderId
 * where ProviderId is empty, then removes the old column together with its foreign key and index.
 * Down restores the column, index and foreign key, but not the values that were copied.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Talneren.SMSSender.Data.Context;

namespace Talneren.SMSSender.Data.Migrations
{
    /// <summary>
    /// A sender name's Provider navigation and the provider's SmppSenderNames collection share
    /// ProviderId; the separate SmppSMSProviderId key goes, its links kept in ProviderId.
    /// </summary>
    [DbContext(typeof(ApplicationContext))]
    [Migration("20220428000000_OneProviderKeyForSenderNames")]
    public class OneProviderKeyForSenderNames : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Runs before the drops so that no link is lost. Rows that already have a ProviderId
            // keep it, even where SmppSMSProviderId differs.
            migrationBuilder.Sql(
                "UPDATE \"SmppSenderName\" SET \"ProviderId\" = \"SmppSMSProviderId\" WHERE \"ProviderId\" IS NULL;");

            // The foreign key and the index depend on the column, so they are removed before it.
            migrationBuilder.DropForeignKey(
                name: "FK_SmppSenderName_SmppSMSProviders_SmppSMSProviderId",
                table: "SmppSenderName");

            migrationBuilder.DropIndex(
                name: "IX_SmppSenderName_SmppSMSProviderId",
                table: "SmppSenderName");

            migrationBuilder.DropColumn(
                name: "SmppSMSProviderId",
                table: "SmppSenderName");
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The restored column is NULL in every row, because Down does not copy ProviderId
            // back.
            migrationBuilder.AddColumn<Guid>(
                name: "SmppSMSProviderId",
                table: "SmppSenderName",
                type: "uuid",
                nullable: true);

            migrationBuilder.CreateIndex(
                name: "IX_SmppSenderName_SmppSMSProviderId",
                table: "SmppSenderName",
                column: "SmppSMSProviderId");

            // With Restrict, PostgreSQL refuses to delete a provider that a sender name still
            // points to through this column.
            migrationBuilder.AddForeignKey(
                name: "FK_SmppSenderName_SmppSMSProviders_SmppSMSProviderId",
                table: "SmppSenderName",
                column: "SmppSMSProviderId",
                principalTable: "SmppSMSProviders",
                principalColumn: "Id",
                onDelete: ReferentialAction.Restrict);
        }
    }
}
