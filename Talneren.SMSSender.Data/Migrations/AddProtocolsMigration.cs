/*
 * Lets each SMSMessages row point to a sending protocol by adding a lookup table of protocols
 * seeded with two rows. Up adds three nullable columns, creates and fills the lookup table, then
 * indexes SmsSenderProtocolsId and links it to that table. Down removes the foreign key before the
 * table it references, then drops the index and the three columns. The target model in the other
 * part of this partial class records the schema as it stands after Up.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;
using Npgsql.EntityFrameworkCore.PostgreSQL.Metadata;

namespace Talneren.SMSSender.Data.Migrations
{
    public partial class AddProtocolsMigration : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so existing message rows stay valid without needing a default value.
            migrationBuilder.AddColumn<string>(
                name: "HttpProviderName",
                table: "SMSMessages",
                type: "text",
                nullable: true);

            migrationBuilder.AddColumn<Guid>(
                name: "ProtocolId",
                table: "SMSMessages",
                type: "uuid",
                nullable: true);

            // This column, not ProtocolId, is the one the foreign key below is placed on.
            migrationBuilder.AddColumn<Guid>(
                name: "SmsSenderProtocolsId",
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
            
            // These Ids and names match the HasData entries in the target model, so a later model
            // diff finds no change to the seed. The table must already exist, which is why this
            // follows CreateTable.
            migrationBuilder.InsertData(
                table: "SmsSenderProtocols",
                columns: new[] { "Id", "Name" },
                values: new object[,]
                {
                    { new Guid("67a0e903-bdeb-4d8a-a884-37c9a18051d3"), "Http" },
                    { new Guid("8ef33704-59e5-4d0e-90e8-20b0d0f80983"), "Smpp" }
                });
            
            migrationBuilder.CreateIndex(
                name: "IX_SMSMessages_SmsSenderProtocolsId",
                table: "SMSMessages",
                column: "SmsSenderProtocolsId");

            // Restrict blocks deleting a protocol row while any message still references it;
            // messages with a null value are not constrained.
            migrationBuilder.AddForeignKey(
                name: "FK_SMSMessages_SmsSenderProtocols_SmsSenderProtocolsId",
                table: "SMSMessages",
                column: "SmsSenderProtocolsId",
                principalTable: "SmsSenderProtocols",
                principalColumn: "Id",
                onDelete: ReferentialAction.Restrict);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropped first because the constraint depends on the SmsSenderProtocols table removed
            // next.
            migrationBuilder.DropForeignKey(
                name: "FK_SMSMessages_SmsSenderProtocols_SmsSenderProtocolsId",
                table: "SMSMessages");

            migrationBuilder.DropTable(
                name: "SmsSenderProtocols");

            migrationBuilder.DropIndex(
                name: "IX_SMSMessages_SmsSenderProtocolsId",
                table: "SMSMessages");

            migrationBuilder.DropColumn(
                name: "HttpProviderName",
                table: "SMSMessages");

            migrationBuilder.DropColumn(
                name: "ProtocolId",
                table: "SMSMessages");

            migrationBuilder.DropColumn(
                name: "SmsSenderProtocolsId",
                table: "SMSMessages");
        }
    }
}
