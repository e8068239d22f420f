/*
 * Configures SmppTON for Entity Framework Core with Id as key, a required Name, and seven seed
 * rows added to the table through migrations.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Talneren.SMSSender.Data.Model;
using System;

namespace Talneren.SMSSender.Data.Context
{
    public class SmppTONConfiguration : IEntityTypeConfiguration<SmppTON>
    {
        /// <summary>
        /// Each HasData row must give its own Id; EF Core compares seed rows by key between
        /// migrations to decide what to insert, update or delete.
        /// </summary>
        public void Configure(EntityTypeBuilder<SmppTON> builder)
        {
            //Declaring the primary key of the entity
            builder.HasKey(p => p.Id);
            //Marking the Name field as Required
            builder.Property(p => p.Name).IsRequired();

            //It is possible to add seed data in table when using Migration
            builder.HasData(new SmppTON()
            {
                Id = new Guid("4c9ee77f-6682-4d1a-be5d-8be37ebe4edb"),
                Name = "Network Specific",
            });
            // Names need not be unique here; only the Id identifies a seed row, so two rows with
            // the same Name would both be seeded.
            builder.HasData(new SmppTON()
            {
                Id = new Guid("cacc65f6-8d81-495f-8edf-cff804a6ea3f"),
                Name = "Abbreviated"
            });
            builder.HasData(new SmppTON()
            {
                Id = new Guid("9b28161d-4754-4a4a-aab2-5b0ad382399b"),
                Name = "Alphanumeric"
            });
            builder.HasData(new SmppTON()
            {
                Id = new Guid("d6570a0b-c26a-4d3d-9da2-75098a79ba93"),
                Name = "International"
            });
            builder.HasData(new SmppTON()
            {
                Id = new Guid("678784ef-9055-4274-afa4-6ad5798f5aa6"),
                Name = "National"
            });
            builder.HasData(new SmppTON()
            {
                Id = new Guid("8a63bef8-4901-4d8b-b941-bc10b738764f"),
                Name = "Subscriber Number"
            });
            // Adding a row here takes effect only after a new migration is created and applied.
            builder.HasData(new SmppTON()
            {
                Id = new Guid("6d2b1d02-abae-4ca6-83b1-567566645aa0"),
                Name = "Unknown"
            });
        }
    }
}
