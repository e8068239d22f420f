/*
 * Maps SmppSMSProvider: Id key, five required connection and identity columns, and four
 * one-to-many links to lookup rows (version, TON, NPI and encoding) that have no collection back
 * to providers.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Talneren.SMSSender.Data.Model;

namespace Talneren.SMSSender.Data.Context
{
    public class SmppSMSProviderConfiguration : IEntityTypeConfiguration<SmppSMSProvider>
    {
        public void Configure(EntityTypeBuilder<SmppSMSProvider> builder)
        {
            //Declaring the primary key of the entity
            builder.HasKey(p => p.Id);
            //Marking the Name field as Required
            builder.Property(p => p.Name).IsRequired();
            // Required columns become NOT NULL in the generated schema.
            builder.Property(p => p.Host).IsRequired();
            builder.Property(p => p.Login).IsRequired();
            builder.Property(p => p.Port).IsRequired();
            builder.Property(p => p.Password).IsRequired();
            builder.HasOne(p => p.SmppVersion).WithMany();
            builder.HasOne(p => p.SmppTON).WithMany();
            builder.HasOne(p => p.SmppNPI).WithMany();
            builder.HasOne(p => p.SmsEncoding).WithMany();
        }
    }
}
