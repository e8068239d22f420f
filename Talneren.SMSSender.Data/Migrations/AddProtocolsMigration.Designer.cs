using System;
using Talneren.SMSSender.Data.Context;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Npgsql.EntityFrameworkCore.PostgreSQL.Metadata;

namespace Talneren.SMSSender.Data.Migrations
{
    [DbContext(typeof(ApplicationContext))]
    [Migration("20220421125244_AddProtocolsMigration")]
    partial class AddProtocolsMigration
    {
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
            modelBuilder
                .HasAnnotation("Relational:MaxIdentifierLength", 63)
                .HasAnnotation("ProductVersion", "5.0.12")
                .HasAnnotation("Npgsql:ValueGenerationStrategy", NpgsqlValueGenerationStrategy.IdentityByDefaultColumn);

            modelBuilder.Entity("Talneren.SMSSender.Data.Model.SMSMessage", b =>
                {
                    b.Property<Guid>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uuid");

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

                    b.Property<Guid?>("ProtocolId")
                        .HasColumnType("uuid");

                    b.Property<string>("ProviderMessageId")
                        .HasColumnType("text");

                    b.Property<DateTime?>("ReadDate")
                        .HasColumnType("timestamp without time zone");

                    b.Property<DateTime?>("SentDate")
                        .HasColumnType("timestamp without time zone");

                    b.Property<DateTime?>("SentToCreatioTime")
                        .HasColumnType("timestamp without time zone");

                    b.Property<Guid?>("SmppSMSProviderId")
                        .HasColumnType("uuid");

                    b.Property<Guid?>("SmsBulkId")
                        .HasColumnType("uuid");

                    b.Property<Guid?>("SmsSenderProtocolsId")
                        .HasColumnType("uuid");

                    b.Property<Guid>("SmsStatusId")
                        .HasColumnType("uuid");

                    b.Property<string>("SourceAddress")
                        .HasColumnType("text");

                    b.HasKey("Id");

                    b.HasIndex("ProviderMessageId");

                    b.HasIndex("SmppSMSProviderId");

                    b.HasIndex("SmsSenderProtocolsId");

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

            modelBuilder.Entity("Talneren.SMSSender.Data.Model.SmppSmsProviderLog", b =>
                {
                    b.Property<Guid>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uuid");

                    b.Property<bool>("IsConnectionOpened")
                        .HasColumnType("boolean");

                    b.Property<string>("Message")
                        .HasColumnType("text");

                    b.Property<Guid>("ProviderId")
                        .HasColumnType("uuid");

                    b.Property<bool>("SentToCreatio")
                        .HasColumnType("boolean");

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

            modelBuilder.Entity("Talneren.SMSSender.Data.Model.SmsSenderProtocols", b =>
                {
                    b.Property<Guid>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uuid");

                    b.Property<string>("Name")
                        .IsRequired()
                        .HasColumnType("text");

                    b.HasKey("Id");

                    b.ToTable("SmsSenderProtocols");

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

            modelBuilder.Entity("Talneren.SMSSender.Data.Model.SMSMessage", b =>
                {
                    b.HasOne("Talneren.SMSSender.Data.Model.SmppSMSProvider", "SmppSMSProvider")
                        .WithMany()
                        .HasForeignKey("SmppSMSProviderId");

                    b.HasOne("Talneren.SMSSender.Data.Model.SmsSenderProtocols", "SmsSenderProtocols")
                        .WithMany()
                        .HasForeignKey("SmsSenderProtocolsId");

                    b.HasOne("Talneren.SMSSender.Data.Model.SmsStatus", "SmsStatus")
                        .WithMany()
                        .HasForeignKey("SmsStatusId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("SmppSMSProvider");

                    b.Navigation("SmsSenderProtocols");

                    b.Navigation("SmsStatus");
                });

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

            modelBuilder.Entity("Talneren.SMSSender.Data.Model.SmppSenderName", b =>
                {
                    b.HasOne("Talneren.SMSSender.Data.Model.SmppSMSProvider", "Provider")
                        .WithMany()
                        .HasForeignKey("ProviderId")
                        .OnDelete(DeleteBehavior.Cascade);

                    b.HasOne("Talneren.SMSSender.Data.Model.SmppSMSProvider", null)
                        .WithMany("SmppSenderNames")
                        .HasForeignKey("SmppSMSProviderId");

                    b.Navigation("Provider");
                });

            modelBuilder.Entity("Talneren.SMSSender.Data.Model.SmppSmsProviderLog", b =>
                {
                    b.HasOne("Talneren.SMSSender.Data.Model.SmppSMSProvider", "Provider")
                        .WithMany()
                        .HasForeignKey("ProviderId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("Provider");
                });

            modelBuilder.Entity("Talneren.SMSSender.Data.Model.SmppSMSProvider", b =>
                {
                    b.Navigation("SmppSenderNames");
                });
#pragma warning restore 612, 618
        }
    }
}
