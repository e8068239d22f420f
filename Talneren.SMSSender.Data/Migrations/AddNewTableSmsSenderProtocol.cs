/*
 * Replaces the plural SmsSenderProtocols lookup table with a singular SmsSenderProtocol table and
 * points SMSMessages at it through a renamed column, index and foreign key. Up and Down mirror
 * each other step for step, and each drops the foreign key before dropping the table it
 * references. Both seed the same two protocol rows with the same GUIDs, so existing SMSMessages
 * references stay valid across the switch.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Talneren.SMSSender.Data.Migrations
{
    public partial class AddNewTableSmsSenderProtocol : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The constraint has to go first, or dropping the table it references would fail.
            migrationBuilder.DropForeignKey(
                name: "FK_SMSMessages_SmsSenderProtocols_SmsSenderProtocolsId",
                table: "SMSMessages");

            migrationBuilder.DropTable(
                name: "SmsSenderProtocols");

            // Any values in ProtocolId are lost here; Down adds the column back empty.
            migrationBuilder.DropColumn(
                name: "ProtocolId",
                table: "SMSMessages");

            // Renaming keeps the existing per-message protocol GUIDs in place rather than copying
            // them.
            migrationBuilder.RenameColumn(
                name: "SmsSenderProtocolsId",
                table: "SMSMessages",
                newName: "SmsSenderProtocolId");

            migrationBuilder.RenameIndex(
                name: "IX_SMSMessages_SmsSenderProtocolsId",
                table: "SMSMessages",
                newName: "IX_SMSMessages_SmsSenderProtocolId");

            migrationBuilder.CreateTable(
                name: "SmsSenderProtocol",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false),
                    Name = table.Column<string>(type: "text", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_SmsSenderProtocol", x => x.Id);
                });

            // Seeding must come before AddForeignKey, because every non-null SmsSenderProtocolId
            // must already match a row. A message holding a GUID other than these two would make
            // the constraint creation fail.
            migrationBuilder.InsertData(
                table: "SmsSenderProtocol",
                columns: new[] { "Id", "Name" },
                values: new object[,]
                {
                    { new Guid("67a0e903-bdeb-4d8a-a884-37c9a18051d3"), "Http" },
                    { new Guid("8ef33704-59e5-4d0e-90e8-20b0d0f80983"), "Smpp" }
                });

            // With Restrict, deleting a protocol row still referenced by any message is rejected
            // rather than cascading.
            migrationBuilder.AddForeignKey(
                name: "FK_SMSMessages_SmsSenderProtocol_SmsSenderProtocolId",
                table: "SMSMessages",
                column: "SmsSenderProtocolId",
                principalTable: "SmsSenderProtocol",
                principalColumn: "Id",
                onDelete: ReferentialAction.Restrict);
        }

        /// <summary>
        /// Undoes Up in reverse order, returning to the plural table and column names.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropForeignKey(
                name: "FK_SMSMessages_SmsSenderProtocol_SmsSenderProtocolId",
                table: "SMSMessages");

            migrationBuilder.DropTable(
                name: "SmsSenderProtocol");

            migrationBuilder.RenameColumn(
                name: "SmsSenderProtocolId",
                table: "SMSMessages",
                newName: "SmsSenderProtocolsId");

            migrationBuilder.RenameIndex(
                name: "IX_SMSMessages_SmsSenderProtocolId",
                table: "SMSMessages",
                newName: "IX_SMSMessages_SmsSenderProtocolsId");

            // Re-added as nullable because no values exist to fill it for current rows.
            migrationBuilder.AddColumn<Guid>(
                name: "ProtocolId",
                table: "SMSMessages",
                type: "uuid",
                nullable: true);

            migrationBuilder.CreateTable(
                name: "SmsSenderProtocols",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false),
                    Name = table.Column<string>(type: "text", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_SmsSenderProtocols", x => x.Id);
                });

            // Uses the same GUIDs as Up, so the renamed column's values still resolve once the old
            // foreign key returns.
            migrationBuilder.InsertData(
                table: "SmsSenderProtocols",
                columns: new[] { "Id", "Name" },
                values: new object[,]
                {
                    { new Guid("67a0e903-bdeb-4d8a-a884-37c9a18051d3"), "Http" },
                    { new Guid("8ef33704-59e5-4d0e-90e8-20b0d0f80983"), "Smpp" }
                });

            migrationBuilder.AddForeignKey(
                name: "FK_SMSMessages_SmsSenderProtocols_SmsSenderProtocolsId",
                table: "SMSMessages",
                column: "SmsSenderProtocolsId",
                principalTable: "SmsSenderProtocols",
                principalColumn: "Id",
                onDelete: ReferentialAction.Restrict);
        }
    }
}
