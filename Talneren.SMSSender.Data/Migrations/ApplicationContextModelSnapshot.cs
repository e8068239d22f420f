/*
 * Records the EF Core model, for PostgreSQL through Npgsql, that the latest migration was built
 * against: eleven entity types with their columns, keys, indexes, tables, seed rows and
 * relationships. When a migration is added, EF Core compares the model from
 * ApplicationContext.OnModelCreating with this one and writes only the difference. Editing this
 * file by hand therefore changes what the next migration contains. BuildModel declares the
 * entities in two passes. First come each entity's scalar properties, key, indexes, table and seed
 * data. Then come the relationships between the entities already declared, all named by type-name
 * strings. Seven lookup tables are filled with fixed Guid-keyed rows that migrations keep in step
 * with the database.
 */
using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
using Talneren.SMSSender.Data.Context;

namespace Talneren.SMSSender.Data.Migrations
{
    [DbContext(typeof(ApplicationContext))]
    partial class ApplicationContextModelSnapshot : ModelSnapshot
    {
        /// <summary>
        /// Entity and navigation names are strings, not types. Renaming a model class or property
        /// without adding a migration leaves this snapshot out of step with the code.
        /// </summary>
        protected override void BuildModel(ModelBuilder modelBuilder)
        {
#pragma warning disable 612, 618
            // PostgreSQL truncates identifiers longer than 63 characters, so EF Core shortens
            // generated table, index and key names to fit. The identity strategy applies only to
            // integer keys. Every key here is a uuid.
            modelBuilder
                .HasAnnotation("Relational:MaxIdentifierLength", 63)
                .HasAnnotation("ProductVersion", "5.0.12")
                .HasAnnotation("Npgsql:ValueGenerationStrategy", Npgsql.EntityFrameworkCore.PostgreSQL.Metadata.NpgsqlValueGenerationStrategy.IdentityByDefaultColumn);

            // Message rows. Only SmsStatusId is mandatory among the foreign keys, so a message can
            // exist before a provider or protocol is chosen.
            modelBuilder.Entity("Talneren.SMSSender.Data.Model.SMSMessage", b =>
                {
                    // With no database default, EF Core supplies a new Guid on Add when Id is
                    // empty. A preset Id is kept.
                    b.Property<Guid>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uuid");

                    // Stored without a time zone offset, so every writer and reader has to agree
                    // on which clock these values use.
                    b.Property<DateTime?>("DeliveryDate")
                        .HasColumnType("timestamp without time zone");

                    b.Property<string>("ErrorMessage")
                        .HasColumnType("text");

                    b.Property<string>("HttpProviderName")
                        .HasColumnType("text");

                    b.Property<DateTime?>("LastUpdatedTime")
                        .HasColumnType("timestamp without time zone");

                    b.Property<string>("MessageText")
                        .HasColumnType("text");

                    b.Property<string>("Phone")
                        .HasColumnType("text");

                    b.Property<string>("ProviderMessageId")
                        .HasColumnType("text");

                    b.Property<DateTime?>("ReadDate")
                        .HasColumnType("timestamp without time zone");

                    b.Property<DateTime?>("SentDate")
                        .HasColumnType("timestamp without time zone");

                    b.Property<DateTime?>("SentToCreatioTime")
                        .HasColumnType("timestamp without time zone");

                    // Nullable, which makes the provider link optional (see the relationship pass
                    // below).
                    b.Property<Guid?>("SmppSMSProviderId")
                        .HasColumnType("uuid");

                    // SmsBulkId gets no index and no relationship in this model. It is a plain
                    // column, so nothing checks that it matches any row.
                    b.Property<Guid?>("SmsBulkId")
                        .HasColumnType("uuid");

                    b.Property<Guid?>("SmsSenderProtocolId")
                        .HasColumnType("uuid");

                    // Non-nullable, so every message must point at an existing SmsStatus row, such
                    // as one of the seeded statuses.
                    b.Property<Guid>("SmsStatusId")
                        .HasColumnType("uuid");

                    b.Property<string>("SourceAddress")
                        .HasColumnType("text");

                    b.HasKey("Id");

                    // A non-unique index, so two messages with the same ProviderMessageId are
                    // allowed, and a lookup by that value can return several rows.
                    b.HasIndex("ProviderMessageId");

                    // One index per foreign key column, as EF Core creates by convention, which
                    // keeps joins and cascade checks from scanning the table.
                    b.HasIndex("SmppSMSProviderId");

                    b.HasIndex("SmsSenderProtocolId");

                    b.HasIndex("SmsStatusId");

                    // Table names follow the DbSet property names on ApplicationContext, which is
                    // why some tables below are singular.
                    b.ToTable("SMSMessages");
                });

            // No other entity in this model has a foreign key to SendingChannels, so its rows are
            // referenced only by Id values held elsewhere.
            modelBuilder.Entity("Talneren.SMSSender.Data.Model.SendingChannel", b =>
                {
                    b.Property<Guid>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uuid");

                    // IsRequired makes the column NOT NULL. Inserting a channel with a null Name
                    // fails in the database.
                    b.Property<string>("Name")
                        .IsRequired()
                        .HasColumnType("text");

                    b.HasKey("Id");

                    b.ToTable("SendingChannels");

                    // Seed rows. Each migration inserts, updates or deletes these by Id. Changing
                    // an Id here becomes a delete plus an insert, not an update.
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

                    // NPI choices for providers, referenced through SmppSMSProvider.SmppNPIId. A
                    // seeded row can't be removed while a provider uses it without that provider
                    // being deleted too (see the cascade below).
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

            // Connection settings for one provider endpoint. Host, Login, Name and Password are
            // NOT NULL. Port and Throttling are plain integers with no range set here, so 0 or
            // negative values are accepted by the database.
            modelBuilder.Entity("Talneren.SMSSender.Data.Model.SmppSMSProvider", b =>
                {
                    b.Property<Guid>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uuid");

                    // A non-nullable boolean, so every provider row carries an explicit active
                    // flag.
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

                    // These four lookup keys are non-nullable Guids, so a provider can't be saved
                    // without choosing an NPI, a TON, a protocol version and an encoding.
                    b.Property<Guid>("SmppNPIId")
                        .HasColumnType("uuid");

                    b.Property<Guid>("SmppTONId")
                        .HasColumnType("uuid");

                    b.Property<Guid>("SmppVersionId")
                        .HasColumnType("uuid");

                    b.Property<Guid>("SmsEncodingId")
                        .HasColumnType("uuid");

                    b.Property<int>("Throttling")
                        .HasColumnType("integer");

                    b.HasKey("Id");

                    b.HasIndex("SmppNPIId");

                    b.HasIndex("SmppTONId");

                    b.HasIndex("SmppVersionId");

                    b.HasIndex("SmsEncodingId");

                    b.ToTable("SmppSMSProviders");
                });

            // Sender names belong to a provider through ProviderId, which is nullable. A row with
            // a null ProviderId stays in the table unattached.
            modelBuilder.Entity("Talneren.SMSSender.Data.Model.SmppSenderName", b =>
                {
                    b.Property<Guid>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uuid");

                    b.Property<string>("Name")
                        .IsRequired()
                        .HasColumnType("text");

                    // ProviderId backs both the Provider navigation and the provider's
                    // SmppSenderNames collection.
                    b.Property<Guid?>("ProviderId")
                        .HasColumnType("uuid");

                    b.HasKey("Id");

                    b.HasIndex("ProviderId");

                    // The table name is singular because it follows the DbSet property name
                    // SmppSenderName.
                    b.ToTable("SmppSenderName");
                });

            // Per-provider log entries. ProviderId is required, so every entry belongs to an
            // existing provider.
            modelBuilder.Entity("Talneren.SMSSender.Data.Model.SmppSmsProviderLog", b =>
                {
                    b.Property<Guid>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uuid");

                    // Both flags are non-nullable booleans, so each log row states them
                    // explicitly, defaulting to false when the entity leaves them unset.
                    b.Property<bool>("IsConnectionOpened")
                        .HasColumnType("boolean");

                    b.Property<string>("Message")
                        .HasColumnType("text");

                    b.Property<Guid>("ProviderId")
                        .HasColumnType("uuid");

                    b.Property<bool>("SentToCreatio")
                        .HasColumnType("boolean");

                    // Unlike the message timestamps, Time is non-nullable and is also stored
                    // without a time zone offset.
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

                    // TON choices for providers, referenced through SmppSMSProvider.SmppTONId.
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

                    // Version names are stored as text such as "3.4", not as numbers, so any
                    // comparison between versions has to be done on the strings.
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

                    // ManySmsLength and SingleSmsLength are per-encoding character limits for a
                    // message sent alone and for each part of a multi-part message. Nothing here
                    // ties their values together.
                    b.Property<int>("ManySmsLength")
                        .HasColumnType("integer");

                    b.Property<string>("Name")
                        .IsRequired()
                        .HasColumnType("text");

                    b.Property<int>("SingleSmsLength")
                        .HasColumnType("integer");

                    b.HasKey("Id");

                    b.ToTable("SmsEncodings");

                    // For Default and ASCII, 160 - 153 = 7 characters are lost per part once a
                    // message is split. For Latin1 it is 140 - 134 = 6, and for UCS2 it is 70 - 67
                    // = 3.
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

            // Protocol choices for messages, referenced through the optional
            // SMSMessage.SmsSenderProtocolId.
            modelBuilder.Entity("Talneren.SMSSender.Data.Model.SmsSenderProtocol", b =>
                {
                    b.Property<Guid>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uuid");

                    b.Property<string>("Name")
                        .IsRequired()
                        .HasColumnType("text");

                    b.HasKey("Id");

                    b.ToTable("SmsSenderProtocol");

                    b.HasData(
                        new
                        {
                            Id = new Guid("67a0e903-bdeb-4d8a-a884-37c9a18051d3"),
                            Name = "Http"
                        },
                        new
                        {
                            Id = new Guid("8ef33704-59e5-4d0e-90e8-20b0d0f80983"),
                            Name = "Smpp"
                        });
                });

            // Message statuses. SMSMessage.SmsStatusId must match one of these rows, so a new
            // status must be added as a row before any message uses it.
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

                    // The names mix spaced words and one run-together name ("NotDelivered").
                    // Anything matching statuses by Name must use them exactly as seeded.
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

            // Relationship pass for messages. All three point from the message to a lookup or
            // provider, with no collection on the other side (WithMany with no name).
            modelBuilder.Entity("Talneren.SMSSender.Data.Model.SMSMessage", b =>
                {
                    // No OnDelete is given for this optional link, so EF Core's default for
                    // optional relationships applies rather than a cascade.
                    b.HasOne("Talneren.SMSSender.Data.Model.SmppSMSProvider", "SmppSMSProvider")
                        .WithMany()
                        .HasForeignKey("SmppSMSProviderId");

                    b.HasOne("Talneren.SMSSender.Data.Model.SmsSenderProtocol", "SmsSenderProtocol")
                        .WithMany()
                        .HasForeignKey("SmsSenderProtocolId");

                    // Cascade plus required: deleting a status row deletes every message that has
                    // that status.
                    b.HasOne("Talneren.SMSSender.Data.Model.SmsStatus", "SmsStatus")
                        .WithMany()
                        .HasForeignKey("SmsStatusId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    // Declares the navigation properties on SMSMessage that these foreign keys
                    // populate when related rows are loaded.
                    b.Navigation("SmppSMSProvider");

                    b.Navigation("SmsSenderProtocol");

                    b.Navigation("SmsStatus");
                });

            // All four lookups are required with cascade. Deleting, for example, an encoding row
            // deletes every provider configured with it.
            modelBuilder.Entity("Talneren.SMSSender.Data.Model.SmppSMSProvider", b =>
                {
                    b.HasOne("Talneren.SMSSender.Data.Model.SmppNPI", "SmppNPI")
                        .WithMany()
                        .HasForeignKey("SmppNPIId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.HasOne("Talneren.SMSSender.Data.Model.SmppTON", "SmppTON")
                        .WithMany()
                        .HasForeignKey("SmppTONId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.HasOne("Talneren.SMSSender.Data.Model.SmppVersion", "SmppVersion")
                        .WithMany()
                        .HasForeignKey("SmppVersionId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.HasOne("Talneren.SMSSender.Data.Model.SmsEncoding", "SmsEncoding")
                        .WithMany()
                        .HasForeignKey("SmsEncodingId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("SmppNPI");

                    b.Navigation("SmppTON");

                    b.Navigation("SmppVersion");

                    b.Navigation("SmsEncoding");
                });

            // Deleting a provider deletes its sender names. A sender name with a null ProviderId
            // is untouched by any provider deletion.
            modelBuilder.Entity("Talneren.SMSSender.Data.Model.SmppSenderName", b =>
                {
                    // WithMany("SmppSenderNames") names the inverse collection on SmppSMSProvider,
                    // so both sides are tracked as one relationship.
                    b.HasOne("Talneren.SMSSender.Data.Model.SmppSMSProvider", "Provider")
                        .WithMany("SmppSenderNames")
                        .HasForeignKey("ProviderId")
                        .OnDelete(DeleteBehavior.Cascade);

                    b.Navigation("Provider");
                });

            // Required cascade: deleting a provider also deletes its whole log history.
            modelBuilder.Entity("Talneren.SMSSender.Data.Model.SmppSmsProviderLog", b =>
                {
                    b.HasOne("Talneren.SMSSender.Data.Model.SmppSMSProvider", "Provider")
                        .WithMany()
                        .HasForeignKey("ProviderId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("Provider");
                });

            // The inverse collection of the sender names' Provider navigation.
            modelBuilder.Entity("Talneren.SMSSender.Data.Model.SmppSMSProvider", b =>
                {
                    b.Navigation("SmppSenderNames");
                });
#pragma warning restore 612, 618
        }
    }
}
