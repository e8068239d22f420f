/*
 * Configures SmsStatus for Entity Framework Core: Id as key, a required Name, and ten seed rows
 * inserted through migrations. Because every key is a fixed Guid, each status has the same Id in
 * every database built from these migrations.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Talneren.SMSSender.Data.Model;
using System;

namespace Talneren.SMSSender.Data.Context
{
    public class SmsStatusConfiguration : IEntityTypeConfiguration<SmsStatus>
    {
        /// <summary>
        /// The Name strings mix spelled-out phrases and joined words, such as NotDelivered; they
        /// are stored exactly as written here.
        /// </summary>
        public void Configure(EntityTypeBuilder<SmsStatus> builder)
        {
            //Declaring the primary key of the entity
            builder.HasKey(p => p.Id);
            //Marking the Name field as Required
            builder.Property(p => p.Name).IsRequired();

            //It is possible to add seed data in table when using Migration
            builder.HasData(new SmsStatus()
            {
                Id = new Guid("36fc67c2-dca2-47c5-9bf5-1165cf5c1c99"),
                Name = "New",
            });
            builder.HasData(new SmsStatus()
            {
                Id = new Guid("c2d49fd1-f951-455a-83e2-1ba931f49921"),
                Name = "Out of sent limit"
            });
            builder.HasData(new SmsStatus()
            {
                Id = new Guid("8c0a8411-d27a-472d-96f2-2f5db44ad23a"),
                Name = "Phone is empty"
            });
            builder.HasData(new SmsStatus()
            {
                Id = new Guid("e0cb308e-ae9b-4fa9-91ae-4bbfaabbe0da"),
                Name = "Rejected by provider"
            });
            builder.HasData(new SmsStatus()
            {
                Id = new Guid("90cb2765-ca40-43fa-9f06-51627360166d"),
                Name = "NotDelivered"
            });
            builder.HasData(new SmsStatus()
            {
                Id = new Guid("33c44372-deb1-4745-9a76-5a6bdd9ac21b"),
                Name = "SMS forbidden"
            });
            // Seeding order has no effect; rows are identified only by Id, and nothing here gives
            // the statuses an order.
            builder.HasData(new SmsStatus()
            {
                Id = new Guid("4bb81e8e-8cae-4e8b-8a1a-8c00fa1090bb"),
                Name = "Sent to provider"
            });
            builder.HasData(new SmsStatus()
            {
                Id = new Guid("b1c74baf-b443-4534-9b80-b9e12fdfde98"),
                Name = "Buffered"
            });
            builder.HasData(new SmsStatus()
            {
                Id = new Guid("fda8e71a-306b-4af4-af71-ee067ef46619"),
                Name = "Delivered"
            });
            // Removing a row here makes the next migration delete it from the table, so messages
            // still pointing at that status must be dealt with first.
            builder.HasData(new SmsStatus()
            {
                Id = new Guid("f0286d5a-de93-494b-9012-fa14a74bb6c4"),
                Name = "Has read"
            });
        }
    }
}
