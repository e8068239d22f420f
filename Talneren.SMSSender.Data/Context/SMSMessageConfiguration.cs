/*
 * Maps SMSMessage: Id key, a non-unique index on ProviderMessageId, and one-to-many links to its
 * provider, status and protocol.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Talneren.SMSSender.Data.Model;

namespace Talneren.SMSSender.Data.Context
{
    public class SMSMessageConfiguration : IEntityTypeConfiguration<SMSMessage>
    {
        public void Configure(EntityTypeBuilder<SMSMessage> builder)
        {
            //Declaring the primary key of the entity
            builder.HasKey(p => p.Id);
            builder.HasIndex(p => p.ProviderMessageId);
            // WithMany() with no argument gives the related type no collection of messages.
            builder.HasOne(p => p.SmppSMSProvider).WithMany();
            builder.HasOne(p => p.SmsStatus).WithMany();
            builder.HasOne(p => p.SmsSenderProtocol).WithMany();
        }
    }
}
