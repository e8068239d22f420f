/*
 * Builds the first PostgreSQL schema for the SMS sender's database. Up creates ten tables, seeds
 * every lookup table with fixed rows, and indexes each foreign-key column; Down drops the same ten
 * tables. The six lookup tables are created first: channels, SMPP numbering plans, type-of-number
 * values, protocol versions, encodings and message statuses. The provider table references four of
 * them, and the sender-name, provider-log and message tables reference providers in turn.
 * BuildTargetModel describes the entity model as it stands once Up has run. EF Core compares it
 * against the next model change, so its seed rows and relationships must agree with what Up
 * creates.
 */
using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Talneren.SMSSender.Data.Context;

namespace Talneren.SMSSender.Data.Migrations
{
    /// <summary>
    /// Ties the migration to ApplicationContext so the EF tools apply it only to that context. The
    /// Migration id is the key recorded in the migrations history table once Up succeeds. EF Core
    /// orders migrations by that id, so later migrations must sort after it.
    /// </summary>
    [DbContext(typeof(ApplicationContext))]
    [Migration("20211217064953_InitialCreate")]
    public class InitialCreate : Migration
    {
        /// <summary>
        /// Order matters here. Every principal table is created before any table whose foreign key
        /// points at it, because PostgreSQL rejects a constraint that names a missing table. Seed
        /// rows go in only after their tables exist. Indexes come last.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Stands alone: no foreign key in this schema points to or from SendingChannels. Up
            // still seeds it with two rows further down.
            migrationBuilder.CreateTable(
                name: "SendingChannels",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false),
                    Name = table.Column<string>(type: "text", nullable: false)
                },
                constraints: table =>
                {
                    // Rows are identified by Id only. The schema puts no uniqueness rule on Name
                    // in this or any other lookup table, so two rows may share a name.
                    table.PrimaryKey("PK_SendingChannels", x => x.Id);
                });

            // Numbering-plan lookup for SMPP providers. Its Id is what SmppSMSProviders.SmppNPIId
            // stores.
            migrationBuilder.CreateTable(
                name: "SmppNPIs",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false),
                    Name = table.Column<string>(type: "text", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_SmppNPIs", x => x.Id);
                });

            // Type-of-number lookup for SMPP providers, referenced through
            // SmppSMSProviders.SmppTONId.
            migrationBuilder.CreateTable(
                name: "SmppTONs",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false),
                    Name = table.Column<string>(type: "text", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_SmppTONs", x => x.Id);
                });

            // Protocol-version lookup. Names are stored as text such as "3.3", so no numeric
            // comparison of versions is possible in SQL.
            migrationBuilder.CreateTable(
                name: "SmppVersions",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false),
                    Name = table.Column<string>(type: "text", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_SmppVersions", x => x.Id);
                });

            // Each encoding carries two NOT NULL integer lengths. No check constraint relates
            // them, but in every seeded row ManySmsLength is the smaller one: 160/153, 140/134 and
            // 70/67.
            migrationBuilder.CreateTable(
                name: "SmsEncodings",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false),
                    SingleSmsLength = table.Column<int>(type: "integer", nullable: false),
                    ManySmsLength = table.Column<int>(type: "integer", nullable: false),
                    Name = table.Column<string>(type: "text", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_SmsEncodings", x => x.Id);
                });

            migrationBuilder.CreateTable(
                name: "SmsStatuses",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false),
                    Name = table.Column<string>(type: "text", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_SmsStatuses", x => x.Id);
                });

            // Holds one row per SMPP provider with its connection settings. Host, Login, Password
            // and Name are NOT NULL text. The four lookup references are nullable, so a provider
            // row can be stored before its version, encoding, TON or NPI is chosen. Throttling and
            // Port are NOT NULL integers with no range rule in the schema.
            migrationBuilder.CreateTable(
                name: "SmppSMSProviders",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false),
                    Active = table.Column<bool>(type: "boolean", nullable: false),
                    Name = table.Column<string>(type: "text", nullable: false),
                    Host = table.Column<string>(type: "text", nullable: false),
                    Login = table.Column<string>(type: "text", nullable: false),
                    Password = table.Column<string>(type: "text", nullable: false),
                    Port = table.Column<int>(type: "integer", nullable: false),
                    SmppVersionId = table.Column<Guid>(type: "uuid", nullable: true),
                    SmsEncodingId = table.Column<Guid>(type: "uuid", nullable: true),
                    SmppTONId = table.Column<Guid>(type: "uuid", nullable: true),
                    Throttling = table.Column<int>(type: "integer", nullable: false),
                    SmppNPIId = table.Column<Guid>(type: "uuid", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_SmppSMSProviders", x => x.Id);
                    // Restrict here and on the next three keys means a lookup row that any
                    // provider still points at cannot be deleted. Clear or repoint the provider's
                    // column first.
                    table.ForeignKey(
                        name: "FK_SmppSMSProviders_SmppNPIs_SmppNPIId",
                        column: x => x.SmppNPIId,
                        principalTable: "SmppNPIs",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_SmppSMSProviders_SmppTONs_SmppTONId",
                        column: x => x.SmppTONId,
                        principalTable: "SmppTONs",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_SmppSMSProviders_SmppVersions_SmppVersionId",
                        column: x => x.SmppVersionId,
                        principalTable: "SmppVersions",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_SmppSMSProviders_SmsEncodings_SmsEncodingId",
                        column: x => x.SmsEncodingId,
                        principalTable: "SmsEncodings",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                });

            // Links a sender name to a provider through two separate nullable columns, each with
            // its own constraint and index. ProviderId backs the Provider reference, and
            // SmppSMSProviderId backs the provider's SmppSenderNames collection. The schema does
            // not require the two to name the same provider.
            migrationBuilder.CreateTable(
                name: "SmppSenderName",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false),
                    Name = table.Column<string>(type: "text", nullable: false),
                    SmppSMSProviderId = table.Column<Guid>(type: "uuid", nullable: true),
                    ProviderId = table.Column<Guid>(type: "uuid", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_SmppSenderName", x => x.Id);
                    // Cascade: deleting a provider removes every sender name whose ProviderId
                    // points at it.
                    table.ForeignKey(
                        name: "FK_SmppSenderName_SmppSMSProviders_ProviderId",
                        column: x => x.ProviderId,
                        principalTable: "SmppSMSProviders",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    // Restrict: a sender name that points at a provider through SmppSMSProviderId
                    // blocks deletion of that provider until the column is cleared.
                    table.ForeignKey(
                        name: "FK_SmppSenderName_SmppSMSProviders_SmppSMSProviderId",
                        column: x => x.SmppSMSProviderId,
                        principalTable: "SmppSMSProviders",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                });

            // Time is a timestamp without time zone, so the DateTime is stored exactly as given,
            // with no offset or conversion. Message may be NULL and Time may not.
            migrationBuilder.CreateTable(
                name: "SmppSmsProviderLogs",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false),
                    Time = table.Column<DateTime>(type: "timestamp without time zone", nullable: false),
                    ProviderId = table.Column<Guid>(type: "uuid", nullable: true),
                    Message = table.Column<string>(type: "text", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_SmppSmsProviderLogs", x => x.Id);
                    // Cascade: deleting a provider deletes all of its log rows as well. Logs with
                    // a NULL ProviderId are unaffected.
                    table.ForeignKey(
                        name: "FK_SmppSmsProviderLogs_SmppSMSProviders_ProviderId",
                        column: x => x.ProviderId,
                        principalTable: "SmppSMSProviders",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Stores one row per message. Text, phone, status, provider message id and provider
            // are all nullable. ReadDate is NOT NULL, so every row must carry a date, even one
            // that has not been read.
            migrationBuilder.CreateTable(
                name: "SMSMessages",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false),
                    MessageText = table.Column<string>(type: "text", nullable: true),
                    Phone = table.Column<string>(type: "text", nullable: true),
                    SmsStatusId = table.Column<Guid>(type: "uuid", nullable: true),
                    ProviderMessageId = table.Column<string>(type: "text", nullable: true),
                    ReadDate = table.Column<DateTime>(type: "timestamp without time zone", nullable: false),
                    SmppSMSProviderId = table.Column<Guid>(type: "uuid", nullable: true)
                },
                constraints: table =>
                {
                    // Both keys below are Restrict. A provider or status row that any message
                    // still references cannot be deleted, and messages are never removed as a side
                    // effect.
                    table.PrimaryKey("PK_SMSMessages", x => x.Id);
                    table.ForeignKey(
                        name: "FK_SMSMessages_SmppSMSProviders_SmppSMSProviderId",
                        column: x => x.SmppSMSProviderId,
                        principalTable: "SmppSMSProviders",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_SMSMessages_SmsStatuses_SmsStatusId",
                        column: x => x.SmsStatusId,
                        principalTable: "SmsStatuses",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                });

            // Seeds use fixed Guids, so these rows have the same keys in every database this
            // migration runs on. The same keys must appear in BuildTargetModel's HasData, or the
            // next migration will try to delete and re-insert them.
            migrationBuilder.InsertData(
                table: "SendingChannels",
                columns: new[] { "Id", "Name" },
                values: new object[,]
                {
                    { new Guid("79959dcd-e26a-436e-83c5-1f0680629e6b"), "SMS" },
                    { new Guid("93cf5360-07c1-4bf6-9a2b-224301d50456"), "Viber" }
                });

            // Five numbering-plan rows. The seeded tables have no foreign keys, so the order of
            // these InsertData calls does not matter.
            migrationBuilder.InsertData(
                table: "SmppNPIs",
                columns: new[] { "Id", "Name" },
                values: new object[,]
                {
                    { new Guid("22b580af-c52e-4fde-bb60-b5625a44e2cf"), "Unknown" },
                    { new Guid("226dad12-f9b6-40d4-8ce8-9eb2f546c405"), "Data (X.121)" },
                    { new Guid("7f2cbba1-f1ec-4c4c-b415-562cc92f94f1"), "IP" },
                    { new Guid("552ae25d-1d98-46ce-84fe-27fbfcc69e76"), "ISDN (E163/E164)" },
                    { new Guid("f89a2483-0a01-4d39-81c0-32420eea4309"), "National" }
                });

            // Seven type-of-number rows.
            migrationBuilder.InsertData(
                table: "SmppTONs",
                columns: new[] { "Id", "Name" },
                values: new object[,]
                {
                    { new Guid("4c9ee77f-6682-4d1a-be5d-8be37ebe4edb"), "Network Specific" },
                    { new Guid("cacc65f6-8d81-495f-8edf-cff804a6ea3f"), "Abbreviated" },
                    { new Guid("9b28161d-4754-4a4a-aab2-5b0ad382399b"), "Alphanumeric" },
                    { new Guid("d6570a0b-c26a-4d3d-9da2-75098a79ba93"), "International" },
                    { new Guid("678784ef-9055-4274-afa4-6ad5798f5aa6"), "National" },
                    { new Guid("8a63bef8-4901-4d8b-b941-bc10b738764f"), "Subscriber Number" },
                    { new Guid("6d2b1d02-abae-4ca6-83b1-567566645aa0"), "Unknown" }
                });

            // Two protocol-version rows. The row order differs from BuildTargetModel's, which is
            // harmless because EF Core matches seed rows by Id.
            migrationBuilder.InsertData(
                table: "SmppVersions",
                columns: new[] { "Id", "Name" },
                values: new object[,]
                {
                    { new Guid("783ddde5-d4b5-460a-b5e4-6321f988ff6b"), "3.4" },
                    { new Guid("cedd5987-96a7-450e-90f3-c70c9de3feb6"), "3.3" }
                });

            // Column names here are listed alphabetically, so each row is Id, ManySmsLength, Name,
            // SingleSmsLength. For example, the "Default" row stores 153 as ManySmsLength and 160
            // as SingleSmsLength, not the reverse. Keep value positions in step with the columns
            // array when editing.
            migrationBuilder.InsertData(
                table: "SmsEncodings",
                columns: new[] { "Id", "ManySmsLength", "Name", "SingleSmsLength" },
                values: new object[,]
                {
                    { new Guid("20a1901a-da8c-46be-ab86-0cbec1b9944f"), 153, "Default", 160 },
                    { new Guid("26eeee0d-e2e3-4e4c-9b87-2129c6ceef1d"), 134, "Latin1", 140 },
                    { new Guid("094cbd77-92b4-4134-9e35-56230717135a"), 153, "ASCII", 160 },
                    { new Guid("67608f1c-d05e-4f20-b7dd-6a3e96e9c74f"), 67, "UCS2", 70 }
                });

            // Ten status rows. No column records their sequence, so the database gives these
            // statuses no order; only Id and Name are stored.
            migrationBuilder.InsertData(
                table: "SmsStatuses",
                columns: new[] { "Id", "Name" },
                values: new object[,]
                {
                    { new Guid("36fc67c2-dca2-47c5-9bf5-1165cf5c1c99"), "New" },
                    { new Guid("c2d49fd1-f951-455a-83e2-1ba931f49921"), "Out of sent limit" },
                    { new Guid("8c0a8411-d27a-472d-96f2-2f5db44ad23a"), "Phone is empty" },
                    { new Guid("e0cb308e-ae9b-4fa9-91ae-4bbfaabbe0da"), "Rejected by provider" },
                    { new Guid("90cb2765-ca40-43fa-9f06-51627360166d"), "NotDelivered" },
                    { new Guid("33c44372-deb1-4745-9a76-5a6bdd9ac21b"), "SMS forbidden" },
                    { new Guid("4bb81e8e-8cae-4e8b-8a1a-8c00fa1090bb"), "Sent to provider" },
                    { new Guid("b1c74baf-b443-4534-9b80-b9e12fdfde98"), "Buffered" },
                    { new Guid("fda8e71a-306b-4af4-af71-ee067ef46619"), "Delivered" },
                    { new Guid("f0286d5a-de93-494b-9012-fa14a74bb6c4"), "Has read" }
                });

            // PostgreSQL does not index referencing columns on its own. These nine indexes, one
            // per foreign-key column, serve joins from the dependent side and the constraint
            // checks run when a principal row is deleted.
            migrationBuilder.CreateIndex(
                name: "IX_SmppSenderName_ProviderId",
                table: "SmppSenderName",
                column: "ProviderId");

            migrationBuilder.CreateIndex(
                name: "IX_SmppSenderName_SmppSMSProviderId",
                table: "SmppSenderName",
                column: "SmppSMSProviderId");

            migrationBuilder.CreateIndex(
                name: "IX_SmppSmsProviderLogs_ProviderId",
                table: "SmppSmsProviderLogs",
                column: "ProviderId");

            migrationBuilder.CreateIndex(
                name: "IX_SmppSMSProviders_SmppNPIId",
                table: "SmppSMSProviders",
                column: "SmppNPIId");

            migrationBuilder.CreateIndex(
                name: "IX_SmppSMSProviders_SmppTONId",
                table: "SmppSMSProviders",
                column: "SmppTONId");

            migrationBuilder.CreateIndex(
                name: "IX_SmppSMSProviders_SmppVersionId",
                table: "SmppSMSProviders",
                column: "SmppVersionId");

            migrationBuilder.CreateIndex(
                name: "IX_SmppSMSProviders_SmsEncodingId",
                table: "SmppSMSProviders",
                column: "SmsEncodingId");

            migrationBuilder.CreateIndex(
                name: "IX_SMSMessages_SmppSMSProviderId",
                table: "SMSMessages",
                column: "SmppSMSProviderId");

            migrationBuilder.CreateIndex(
                name: "IX_SMSMessages_SmsStatusId",
                table: "SMSMessages",
                column: "SmsStatusId");
        }

        /// <summary>
        /// Drops dependents before their principals: the three tables that reference
        /// SmppSMSProviders go first, then providers, then the lookups providers referenced.
        /// Reordering would make PostgreSQL refuse a drop while a foreign key still targets the
        /// table. Dropping tables also removes their seed rows and indexes.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // SendingChannels has no relations in this schema, so it can be dropped at any point.
            migrationBuilder.DropTable(
                name: "SendingChannels");

            migrationBuilder.DropTable(
                name: "SmppSenderName");

            migrationBuilder.DropTable(
                name: "SmppSmsProviderLogs");

            migrationBuilder.DropTable(
                name: "SMSMessages");

            // Safe to drop only now: SmppSenderName, SmppSmsProviderLogs and SMSMessages, the
            // three tables whose keys target it, are already gone.
            migrationBuilder.DropTable(
                name: "SmppSMSProviders");

            // With SMSMessages and SmppSMSProviders dropped, nothing references the remaining
            // lookup tables, so their relative order is free.
            migrationBuilder.DropTable(
                name: "SmsStatuses");

            migrationBuilder.DropTable(
                name: "SmppNPIs");

            migrationBuilder.DropTable(
                name: "SmppTONs");

            migrationBuilder.DropTable(
                name: "SmppVersions");

            migrationBuilder.DropTable(
                name: "SmsEncodings");
        }

        /// <summary>
        /// Describes the model after this migration, keyed by entity type names, not CLR types. EF
        /// Core reads it when adding the next migration and diffs it against the current model.
        /// Editing it by hand changes what the next migration will generate.
        /// </summary>
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
#pragma warning disable 612, 618
            // 63 is PostgreSQL's identifier length limit, which EF Core uses when truncating long
            // constraint and index names. The identity strategy applies to integer keys only.
            // Every key in this model is a uuid, so no table here gets an identity column.
            modelBuilder
                .HasAnnotation("Relational:MaxIdentifierLength", 63)
                .HasAnnotation("ProductVersion", "5.0.12")
                .HasAnnotation("Npgsql:ValueGenerationStrategy", Npgsql.EntityFrameworkCore.PostgreSQL.Metadata.NpgsqlValueGenerationStrategy.IdentityByDefaultColumn);

            // Entity blocks first declare properties, keys, indexes and table names for each type.
            // Relationships are added in later blocks for the same type names, which EF Core
            // merges into one entity.
            modelBuilder.Entity("Talneren.SMSSender.Data.Model.SMSMessage", b =>
                {
                    // The uuid column has no database default in Up. With ValueGeneratedOnAdd on a
                    // Guid key, EF Core fills an unset key itself when the entity is added, before
                    // the INSERT is sent.
                    b.Property<Guid>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uuid");

                    b.Property<string>("MessageText")
                        .HasColumnType("text");

                    b.Property<string>("Phone")
                        .HasColumnType("text");

                    b.Property<string>("ProviderMessageId")
                        .HasColumnType("text");

                    // Non-nullable DateTime matching the NOT NULL column. An entity saved without
                    // setting ReadDate writes the DateTime default, not NULL.
                    b.Property<DateTime>("ReadDate")
                        .HasColumnType("timestamp without time zone");

                    // Nullable Guid properties match the nullable foreign-key columns in Up. This
                    // is what makes these relationships optional, so a message can exist without a
                    // provider or status.
                    b.Property<Guid?>("SmppSMSProviderId")
                        .HasColumnType("uuid");

                    b.Property<Guid?>("SmsStatusId")
                        .HasColumnType("uuid");

                    b.HasKey("Id");

                    b.HasIndex("SmppSMSProviderId");

                    b.HasIndex("SmsStatusId");

                    b.ToTable("SMSMessages");
                });

            modelBuilder.Entity("Talneren.SMSSender.Data.Model.SendingChannel", b =>
                {
                    b.Property<Guid>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uuid");

                    b.Property<string>("Name")
                        .IsRequired()
                        .HasColumnType("text");

                    b.HasKey("Id");

                    b.ToTable("SendingChannels");

                    // Must list exactly the rows inserted by Up. On the next migration EF Core
                    // compares these by Id and emits insert, update or delete operations for any
                    // difference.
                    b.HasData(
                        new
                        {
                            Id = new Guid("79959dcd-e26a-436e-83c5-1f0680629e6b"),
                            Name = "SMS"
                        },
                        new
                        {
                            Id = new Guid("93cf5360-07c1-4bf6-9a2b-224301d50456"),
                            Name = "Viber"
                        });
                });

            modelBuilder.Entity("Talneren.SMSSender.Data.Model.SmppNPI", b =>
                {
                    b.Property<Guid>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uuid");

                    b.Property<string>("Name")
                        .IsRequired()
                        .HasColumnType("text");

                    b.HasKey("Id");

                    b.ToTable("SmppNPIs");

                    b.HasData(
                        new
                        {
                            Id = new Guid("22b580af-c52e-4fde-bb60-b5625a44e2cf"),
                            Name = "Unknown"
                        },
                        new
                        {
                            Id = new Guid("226dad12-f9b6-40d4-8ce8-9eb2f546c405"),
                            Name = "Data (X.121)"
                        },
                        new
                        {
                            Id = new Guid("7f2cbba1-f1ec-4c4c-b415-562cc92f94f1"),
                            Name = "IP"
                        },
                        new
                        {
                            Id = new Guid("552ae25d-1d98-46ce-84fe-27fbfcc69e76"),
                            Name = "ISDN (E163/E164)"
                        },
                        new
                        {
                            Id = new Guid("f89a2483-0a01-4d39-81c0-32420eea4309"),
                            Name = "National"
                        });
                });

            // IsRequired on Host, Login, Name and Password mirrors the NOT NULL columns in Up.
            // Properties without it, such as the four lookup ids, stay nullable.
            modelBuilder.Entity("Talneren.SMSSender.Data.Model.SmppSMSProvider", b =>
                {
                    b.Property<Guid>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uuid");

                    b.Property<bool>("Active")
                        .HasColumnType("boolean");

                    b.Property<string>("Host")
                        .IsRequired()
                        .HasColumnType("text");

                    b.Property<string>("Login")
                        .IsRequired()
                        .HasColumnType("text");

                    b.Property<string>("Name")
                        .IsRequired()
                        .HasColumnType("text");

                    b.Property<string>("Password")
                        .IsRequired()
                        .HasColumnType("text");

                    b.Property<int>("Port")
                        .HasColumnType("integer");

                    b.Property<Guid?>("SmppNPIId")
                        .HasColumnType("uuid");

                    b.Property<Guid?>("SmppTONId")
                        .HasColumnType("uuid");

                    b.Property<Guid?>("SmppVersionId")
                        .HasColumnType("uuid");

                    b.Property<Guid?>("SmsEncodingId")
                        .HasColumnType("uuid");

                    // Plain required integer. Neither the model nor the schema limits its range.
                    b.Property<int>("Throttling")
                        .HasColumnType("integer");

                    b.HasKey("Id");

                    b.HasIndex("SmppNPIId");

                    b.HasIndex("SmppTONId");

                    b.HasIndex("SmppVersionId");

                    b.HasIndex("SmsEncodingId");

                    b.ToTable("SmppSMSProviders");
                });

            // Both provider columns are declared here as independent nullable properties, each
            // with its own index. They are tied to relationships in the later block for this type.
            modelBuilder.Entity("Talneren.SMSSender.Data.Model.SmppSenderName", b =>
                {
                    b.Property<Guid>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uuid");

                    b.Property<string>("Name")
                        .IsRequired()
                        .HasColumnType("text");

                    b.Property<Guid?>("ProviderId")
                        .HasColumnType("uuid");

                    b.Property<Guid?>("SmppSMSProviderId")
                        .HasColumnType("uuid");

                    b.HasKey("Id");

                    b.HasIndex("ProviderId");

                    b.HasIndex("SmppSMSProviderId");

                    b.ToTable("SmppSenderName");
                });

            // Message is optional and Time is required, matching the log table's columns in Up.
            modelBuilder.Entity("Talneren.SMSSender.Data.Model.SmppSmsProviderLog", b =>
                {
                    b.Property<Guid>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uuid");

                    b.Property<string>("Message")
                        .HasColumnType("text");

                    b.Property<Guid?>("ProviderId")
                        .HasColumnType("uuid");

                    b.Property<DateTime>("Time")
                        .HasColumnType("timestamp without time zone");

                    b.HasKey("Id");

                    b.HasIndex("ProviderId");

                    b.ToTable("SmppSmsProviderLogs");
                });

            modelBuilder.Entity("Talneren.SMSSender.Data.Model.SmppTON", b =>
                {
                    b.Property<Guid>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uuid");

                    b.Property<string>("Name")
                        .IsRequired()
                        .HasColumnType("text");

                    b.HasKey("Id");

                    b.ToTable("SmppTONs");

                    b.HasData(
                        new
                        {
                            Id = new Guid("4c9ee77f-6682-4d1a-be5d-8be37ebe4edb"),
                            Name = "Network Specific"
                        },
                        new
                        {
                            Id = new Guid("cacc65f6-8d81-495f-8edf-cff804a6ea3f"),
                            Name = "Abbreviated"
                        },
                        new
                        {
                            Id = new Guid("9b28161d-4754-4a4a-aab2-5b0ad382399b"),
                            Name = "Alphanumeric"
                        },
                        new
                        {
                            Id = new Guid("d6570a0b-c26a-4d3d-9da2-75098a79ba93"),
                            Name = "International"
                        },
                        new
                        {
                            Id = new Guid("678784ef-9055-4274-afa4-6ad5798f5aa6"),
                            Name = "National"
                        },
                        new
                        {
                            Id = new Guid("8a63bef8-4901-4d8b-b941-bc10b738764f"),
                            Name = "Subscriber Number"
                        },
                        new
                        {
                            Id = new Guid("6d2b1d02-abae-4ca6-83b1-567566645aa0"),
                            Name = "Unknown"
                        });
                });

            modelBuilder.Entity("Talneren.SMSSender.Data.Model.SmppVersion", b =>
                {
                    b.Property<Guid>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uuid");

                    b.Property<string>("Name")
                        .IsRequired()
                        .HasColumnType("text");

                    b.HasKey("Id");

                    b.ToTable("SmppVersions");

                    // Listed "3.3" first while Up inserts "3.4" first. EF Core matches seed rows
                    // by Id, so the order carries no meaning.
                    b.HasData(
                        new
                        {
                            Id = new Guid("cedd5987-96a7-450e-90f3-c70c9de3feb6"),
                            Name = "3.3"
                        },
                        new
                        {
                            Id = new Guid("783ddde5-d4b5-460a-b5e4-6321f988ff6b"),
                            Name = "3.4"
                        });
                });

            modelBuilder.Entity("Talneren.SMSSender.Data.Model.SmsEncoding", b =>
                {
                    b.Property<Guid>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uuid");

                    b.Property<int>("ManySmsLength")
                        .HasColumnType("integer");

                    b.Property<string>("Name")
                        .IsRequired()
                        .HasColumnType("text");

                    b.Property<int>("SingleSmsLength")
                        .HasColumnType("integer");

                    b.HasKey("Id");

                    b.ToTable("SmsEncodings");

                    // These four rows, and their two lengths, must equal the values Up inserts, or
                    // the next migration will emit UpdateData for the differing rows.
                    b.HasData(
                        new
                        {
                            Id = new Guid("20a1901a-da8c-46be-ab86-0cbec1b9944f"),
                            ManySmsLength = 153,
                            Name = "Default",
                            SingleSmsLength = 160
                        },
                        new
                        {
                            Id = new Guid("26eeee0d-e2e3-4e4c-9b87-2129c6ceef1d"),
                            ManySmsLength = 134,
                            Name = "Latin1",
                            SingleSmsLength = 140
                        },
                        new
                        {
                            Id = new Guid("094cbd77-92b4-4134-9e35-56230717135a"),
                            ManySmsLength = 153,
                            Name = "ASCII",
                            SingleSmsLength = 160
                        },
                        new
                        {
                            Id = new Guid("67608f1c-d05e-4f20-b7dd-6a3e96e9c74f"),
                            ManySmsLength = 67,
                            Name = "UCS2",
                            SingleSmsLength = 70
                        });
                });

            modelBuilder.Entity("Talneren.SMSSender.Data.Model.SmsStatus", b =>
                {
                    b.Property<Guid>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uuid");

                    b.Property<string>("Name")
                        .IsRequired()
                        .HasColumnType("text");

                    b.HasKey("Id");

                    b.ToTable("SmsStatuses");

                    // Ten status rows, the same set as Up's InsertData. Changing a Name here later
                    // produces an update of that row in the next migration.
                    b.HasData(
                        new
                        {
                            Id = new Guid("36fc67c2-dca2-47c5-9bf5-1165cf5c1c99"),
                            Name = "New"
                        },
                        new
                        {
                            Id = new Guid("c2d49fd1-f951-455a-83e2-1ba931f49921"),
                            Name = "Out of sent limit"
                        },
                        new
                        {
                            Id = new Guid("8c0a8411-d27a-472d-96f2-2f5db44ad23a"),
                            Name = "Phone is empty"
                        },
                        new
                        {
                            Id = new Guid("e0cb308e-ae9b-4fa9-91ae-4bbfaabbe0da"),
                            Name = "Rejected by provider"
                        },
                        new
                        {
                            Id = new Guid("90cb2765-ca40-43fa-9f06-51627360166d"),
                            Name = "NotDelivered"
                        },
                        new
                        {
                            Id = new Guid("33c44372-deb1-4745-9a76-5a6bdd9ac21b"),
                            Name = "SMS forbidden"
                        },
                        new
                        {
                            Id = new Guid("4bb81e8e-8cae-4e8b-8a1a-8c00fa1090bb"),
                            Name = "Sent to provider"
                        },
                        new
                        {
                            Id = new Guid("b1c74baf-b443-4534-9b80-b9e12fdfde98"),
                            Name = "Buffered"
                        },
                        new
                        {
                            Id = new Guid("fda8e71a-306b-4af4-af71-ee067ef46619"),
                            Name = "Delivered"
                        },
                        new
                        {
                            Id = new Guid("f0286d5a-de93-494b-9012-fa14a74bb6c4"),
                            Name = "Has read"
                        });
                });

            // Adds the message's two optional references. WithMany() has no argument, so neither
            // SmppSMSProvider nor SmsStatus has a collection of messages in the model.
            modelBuilder.Entity("Talneren.SMSSender.Data.Model.SMSMessage", b =>
                {
                    // No OnDelete is set, so the optional relationship uses EF Core's default
                    // ClientSetNull. EF Core clears the key on tracked dependents, and Up renders
                    // this as ReferentialAction.Restrict in the database.
                    b.HasOne("Talneren.SMSSender.Data.Model.SmppSMSProvider", "SmppSMSProvider")
                        .WithMany()
                        .HasForeignKey("SmppSMSProviderId");

                    b.HasOne("Talneren.SMSSender.Data.Model.SmsStatus", "SmsStatus")
                        .WithMany()
                        .HasForeignKey("SmsStatusId");

                    b.Navigation("SmppSMSProvider");

                    b.Navigation("SmsStatus");
                });

            modelBuilder.Entity("Talneren.SMSSender.Data.Model.SmppSMSProvider", b =>
                {
                    // The four lookup relationships work alike: optional, no inverse collection,
                    // default delete behavior. This matches the four Restrict constraints on
                    // SmppSMSProviders in Up.
                    b.HasOne("Talneren.SMSSender.Data.Model.SmppNPI", "SmppNPI")
                        .WithMany()
                        .HasForeignKey("SmppNPIId");

                    b.HasOne("Talneren.SMSSender.Data.Model.SmppTON", "SmppTON")
                        .WithMany()
                        .HasForeignKey("SmppTONId");

                    b.HasOne("Talneren.SMSSender.Data.Model.SmppVersion", "SmppVersion")
                        .WithMany()
                        .HasForeignKey("SmppVersionId");

                    b.HasOne("Talneren.SMSSender.Data.Model.SmsEncoding", "SmsEncoding")
                        .WithMany()
                        .HasForeignKey("SmsEncodingId");

                    b.Navigation("SmppNPI");

                    b.Navigation("SmppTON");

                    b.Navigation("SmppVersion");

                    b.Navigation("SmsEncoding");
                });

            modelBuilder.Entity("Talneren.SMSSender.Data.Model.SmppSenderName", b =>
                {
                    // ProviderId backs the Provider reference. Cascade here matches the cascading
                    // constraint in Up, so removing a tracked provider also removes sender names
                    // attached this way.
                    b.HasOne("Talneren.SMSSender.Data.Model.SmppSMSProvider", "Provider")
                        .WithMany()
                        .HasForeignKey("ProviderId")
                        .OnDelete(DeleteBehavior.Cascade);

                    // A second relationship to the same provider type, with no reference
                    // navigation on the sender name. Its inverse is the provider's SmppSenderNames
                    // collection, and SmppSMSProviderId is its key. Adding a sender name to that
                    // collection sets this column, not ProviderId.
                    b.HasOne("Talneren.SMSSender.Data.Model.SmppSMSProvider", null)
                        .WithMany("SmppSenderNames")
                        .HasForeignKey("SmppSMSProviderId");

                    b.Navigation("Provider");
                });

            modelBuilder.Entity("Talneren.SMSSender.Data.Model.SmppSmsProviderLog", b =>
                {
                    // A log row points at its provider only through ProviderId. Cascade matches
                    // Up, so deleting a provider removes its logs.
                    b.HasOne("Talneren.SMSSender.Data.Model.SmppSMSProvider", "Provider")
                        .WithMany()
                        .HasForeignKey("ProviderId")
                        .OnDelete(DeleteBehavior.Cascade);

                    b.Navigation("Provider");
                });

            // Completes the relationship declared earlier for SmppSenderName by registering the
            // provider's SmppSenderNames collection as its navigation.
            modelBuilder.Entity("Talneren.SMSSender.Data.Model.SmppSMSProvider", b =>
                {
                    b.Navigation("SmppSenderNames");
                });
#pragma warning restore 612, 618
        }
    }
}
