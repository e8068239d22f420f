using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Talneren.SMSSender.Data.Model;
using System;

namespace Talneren.SMSSender.Data.Context
{
    /// <summary>
    /// Maps the SmsSenderProtocol lookup table and seeds the two ways a message can be sent.
    /// </summary>
    public class SmsSenderProtocolConfiguration : IEntityTypeConfiguration<SmsSenderProtocol>
    {
        public void Configure(EntityTypeBuilder<SmsSenderProtocol> builder)
        {
            //Declaring the primary key of the entity
            builder.HasKey(p => p.Id);
            //Marking the Name field as Required
            builder.Property(p => p.Name).IsRequired();

            //It is possible to add seed data in table when using Migration
            builder.HasData(new SmsSenderProtocol()
            {
                Id = new Guid("67a0e903-bdeb-4d8a-a884-37c9a18051d3"),
                Name = "Http",
            });
            // Messages reference these rows by id, so both Guids must stay fixed; renaming only
            // updates the Name column.
            builder.HasData(new SmsSenderProtocol()
            {
                Id = new Guid("8ef33704-59e5-4d0e-90e8-20b0d0f80983"),
                Name = "Smpp"
            });
        }
    }
}
