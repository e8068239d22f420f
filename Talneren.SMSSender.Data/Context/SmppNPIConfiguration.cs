/*
 * Configures SmppNPI in Entity Framework Core: Id as key, Name required, and five seed rows that
 * migrations insert into the table. Each seed row carries a hard-coded Guid because seed data
 * needs explicit key values.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Talneren.SMSSender.Data.Model;
using System;

namespace Talneren.SMSSender.Data.Context
{
    public class SmppNPIConfiguration : IEntityTypeConfiguration<SmppNPI>
    {
        /// <summary>
        /// Runs during model building; the HasData calls only describe rows, which reach the
        /// database when a migration is added and applied.
        /// </summary>
        public void Configure(EntityTypeBuilder<SmppNPI> builder)
        {
            //Declaring the primary key of the entity
            builder.HasKey(p => p.Id);
            //Marking the Name field as Required
            builder.Property(p => p.Name).IsRequired();

            //It is possible to add seed data in table when using Migration
            builder.HasData(new SmppNPI()
            {
                Id = new Guid("22b580af-c52e-4fde-bb60-b5625a44e2cf"),
                Name = "Unknown",
            });
            // Changing an Id here makes the next migration delete the old row and insert a new
            // one, which breaks rows that reference the old Id.
            builder.HasData(new SmppNPI()
            {
                Id = new Guid("226dad12-f9b6-40d4-8ce8-9eb2f546c405"),
                Name = "Data (X.121)"
            });
            builder.HasData(new SmppNPI()
            {
                Id = new Guid("7f2cbba1-f1ec-4c4c-b415-562cc92f94f1"),
                Name = "IP"
            });
            builder.HasData(new SmppNPI()
            {
                Id = new Guid("552ae25d-1d98-46ce-84fe-27fbfcc69e76"),
                Name = "ISDN (E163/E164)"
            });
            builder.HasData(new SmppNPI()
            {
                Id = new Guid("f89a2483-0a01-4d39-81c0-32420eea4309"),
                Name = "National"
            });
        }
    }
}
