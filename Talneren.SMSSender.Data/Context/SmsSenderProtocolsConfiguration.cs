/*
 * Maps the protocol lookup entity for Entity Framework Core, with Id as primary key and Name
 * required, and seeds Http and Smpp rows that migrations insert into the database.
 */
using Talneren.SMSSender.Data.Model;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using System;
namespace Talneren.SMSSender.Data.Context
{
    public class SmsSenderProtocolsConfiguration : IEntityTypeConfiguration<SmsSenderProtocols>
    {
        public void Configure(EntityTypeBuilder<SmsSenderProtocols> builder)
        {
            builder.HasKey(p => p.Id);
            builder.Property(p => p.Name).IsRequired();
            // Seed rows need fixed keys: changing a Guid here makes the next migration delete and
            // reinsert that row.
            builder.HasData(
                new SmsSenderProtocols()
                {
                    Id = new Guid("67a0e903-bdeb-4d8a-a884-37c9a18051d3"),
                    Name = "Http"
                }
            );
            builder.HasData(
                new SmsSenderProtocols()
                {
                    Id = new Guid("8ef33704-59e5-4d0e-90e8-20b0d0f80983"),
                    Name = "Smpp"
                }
            );
        }
    }
}
