/*
 * Configures SmsEncoding with Id as key, a required Name, and four seed rows that each carry a
 * single-message length and a multi-part length.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Talneren.SMSSender.Data.Model;
using System;

namespace Talneren.SMSSender.Data.Context
{
    public class SmsEncodingConfiguration : IEntityTypeConfiguration<SmsEncoding>
    {
        public void Configure(EntityTypeBuilder<SmsEncoding> builder)
        {
            //Declaring the primary key of the entity
            builder.HasKey(p => p.Id);
            //Marking the Name field as Required
            builder.Property(p => p.Name).IsRequired();

            //It is possible to add seed data in table when using Migration
            builder.HasData(new SmsEncoding()
            {
                Id = new Guid("20a1901a-da8c-46be-ab86-0cbec1b9944f"),
                Name = "Default",
                SingleSmsLength = 160,
                ManySmsLength = 153
            });
            // In every seed row ManySmsLength is smaller than SingleSmsLength: 153 vs 160 for
            // Default, 134 vs 140 for Latin1, 153 vs 160 for ASCII, and 67 vs 70 for UCS2.
            builder.HasData(new SmsEncoding()
            {
                Id = new Guid("26eeee0d-e2e3-4e4c-9b87-2129c6ceef1d"),
                Name = "Latin1",
                SingleSmsLength = 140,
                ManySmsLength = 134
            });
            builder.HasData(new SmsEncoding()
            {
                Id = new Guid("094cbd77-92b4-4134-9e35-56230717135a"),
                Name = "ASCII",
                SingleSmsLength = 160,
                ManySmsLength = 153
            });
            // These lengths are plain seed data; changing one later needs a new migration, which
            // updates the existing row matched by its Id rather than inserting a new one.
            builder.HasData(new SmsEncoding()
            {
                Id = new Guid("67608f1c-d05e-4f20-b7dd-6a3e96e9c74f"),
                Name = "UCS2",
                SingleSmsLength = 70,
                ManySmsLength = 67
            });
        }
    }
}
