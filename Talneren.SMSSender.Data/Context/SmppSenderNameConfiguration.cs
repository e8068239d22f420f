using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Talneren.SMSSender.Data.Model;

namespace Talneren.SMSSender.Data.Context
{
    /// <summary>
    /// Maps sender names, each tied to one provider.
    /// </summary>
    public class SmppSenderNameConfiguration : IEntityTypeConfiguration<SmppSenderName>
    {
        public void Configure(EntityTypeBuilder<SmppSenderName> builder)
        {
            //Declaring the primary key of the entity
            builder.HasKey(p => p.Id);
            //Marking the Name field as Required
            builder.Property(p => p.Name).IsRequired();
            // Deleting a provider deletes its sender names with it. The provider's SmppSenderNames
            // collection is the other side of the same ProviderId link.
            builder.HasOne(p => p.Provider).WithMany(p => p.SmppSenderNames).OnDelete(DeleteBehavior.Cascade);
        }
    }
}
