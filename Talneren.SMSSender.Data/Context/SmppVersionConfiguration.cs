using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Talneren.SMSSender.Data.Model;
using System;

namespace Talneren.SMSSender.Data.Context
{
    /// <summary>
    /// Maps the SmppVersion lookup table and seeds the protocol versions a provider can select.
    /// </summary>
    public class SmppVersionConfiguration : IEntityTypeConfiguration<SmppVersion>
    {
        public void Configure(EntityTypeBuilder<SmppVersion> builder)
        {
            //Declaring the primary key of the entity
            builder.HasKey(p => p.Id);
            //Marking the Name field as Required
            builder.Property(p => p.Name).IsRequired();

            //It is possible to add seed data in table when using Migration
            builder.HasData(new SmppVersion()
            {
                Id = new Guid("ceDD5987-96A7-450E-90F3-C70C9DE3FEB6"),
                Name = "3.3",
            });
            // Guid parsing ignores letter case, so the mixed-case ids still yield fixed values;
            // keep them unchanged or migrations will replace the rows.
            builder.HasData(new SmppVersion()
            {
                Id = new Guid("783DDDe5-D4B5-460A-B5E4-6321F988FF6B"),
                Name = "3.4"
            });
        }
    }
}
