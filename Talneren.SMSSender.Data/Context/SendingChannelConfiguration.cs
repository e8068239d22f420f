using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Talneren.SMSSender.Data.Model;
using System;

namespace Talneren.SMSSender.Data.Context
{
    /// <summary>
    /// Maps the SendingChannel lookup table and seeds its fixed rows so every database built from
    /// migrations has the same channel ids.
    /// </summary>
    public class SendingChannelConfiguration : IEntityTypeConfiguration<SendingChannel>
    {
        public void Configure(EntityTypeBuilder<SendingChannel> builder)
        {
            //Declaring the primary key of the entity
            builder.HasKey(p => p.Id);
            //Marking the Name field as Required
            builder.Property(p => p.Name).IsRequired();

            //It is possible to add seed data in table when using Migration
            builder.HasData(new SendingChannel()
            {
                Id = new Guid("79959dcd-e26a-436e-83c5-1f0680629e6b"),
                Name = "SMS",
            });
            // Each seeded row needs its own fixed Guid; changing an id makes the next migration
            // delete and reinsert the row, breaking rows that reference it.
            builder.HasData(new SendingChannel()
            {
                Id = new Guid("93cf5360-07c1-4bf6-9a2b-224301d50456"),
                Name = "Viber"
            });
        }
    }
}
