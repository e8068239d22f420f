/*
 * Maps SmppSmsProviderLog with an Id key and a link to its provider.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Talneren.SMSSender.Data.Model;

namespace Talneren.SMSSender.Data.Context
{
    public class SmppSMSProviderLogConfiguration : IEntityTypeConfiguration<SmppSmsProviderLog>
    {
        public void Configure(EntityTypeBuilder<SmppSmsProviderLog> builder)
        {
            //Declaring the primary key of the entity
            builder.HasKey(p => p.Id);
            // Cascade: deleting a provider also deletes all its log rows.
            builder.HasOne(p => p.Provider).WithMany().OnDelete(DeleteBehavior.Cascade);
        }
    }
}
