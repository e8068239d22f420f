/*
 * Maps the SMS sender's entity types to database tables and applies pending schema migrations.
 * OnModelCreating builds the model from one configuration class per entity set. ApplyMigrations is
 * the only member that touches the database schema.
 */
using Microsoft.EntityFrameworkCore;
using Talneren.SMSSender.Data.Interfaces;
using Talneren.SMSSender.Data.Model;

namespace Talneren.SMSSender.Data.Context
{
	/// <summary>
	/// Callers that only need schema upgrades can depend on IMigrator and call ApplyMigrations,
	/// with no need to see the DbSets.
	/// </summary>
	public class ApplicationContext : DbContext, IMigrator
	{
		public DbSet<SendingChannel> SendingChannels { get; set; }
		public DbSet<SmppNPI> SmppNPIs { get; set; }
		public DbSet<SmppTON> SmppTONs { get; set; }
		public DbSet<SmppVersion> SmppVersions { get; set; }
		public DbSet<SmsStatus> SmsStatuses { get; set; }
		public DbSet<SmsEncoding> SmsEncodings { get; set; }
		public DbSet<SmppSMSProvider> SmppSMSProviders { get; set; }
		public DbSet<SmppSmsProviderLog> SmppSmsProviderLogs { get; set; }
		public DbSet<SmppSenderName> SmppSenderName { get; set; }
		public DbSet<SMSMessage> SMSMessages { get; set; }
		public DbSet<SmsSenderProtocol> SmsSenderProtocol { get; set; }

		/// <summary>
		/// Options are normally supplied by dependency injection. The null default exists only so
		/// the class can be constructed without arguments, with empty options in its place.
		/// </summary>
		public ApplicationContext(DbContextOptions<ApplicationContext> options = null) : base(options ?? new DbContextOptions<ApplicationContext>())
		{ }

		/// <summary>
		/// EF Core runs this once per context type and caches the model, so changes here take
		/// effect only in a new process.
		/// </summary>
		protected override void OnModelCreating(ModelBuilder modelBuilder)
		{
			// The base call comes first, so the configuration classes below can override any
			// convention it sets.
			base.OnModelCreating(modelBuilder);

			// Each configuration is applied in turn to the same builder. If two of them touched
			// the same entity, the later one would win.
			modelBuilder.ApplyConfiguration(new SendingChannelConfiguration());
			modelBuilder.ApplyConfiguration(new SmppNPIConfiguration());
			modelBuilder.ApplyConfiguration(new SmppTONConfiguration());
			modelBuilder.ApplyConfiguration(new SmppVersionConfiguration());
			modelBuilder.ApplyConfiguration(new SmsStatusConfiguration());
			modelBuilder.ApplyConfiguration(new SmsEncodingConfiguration());
			modelBuilder.ApplyConfiguration(new SmppSenderNameConfiguration());
			modelBuilder.ApplyConfiguration(new SmppSMSProviderConfiguration());
			modelBuilder.ApplyConfiguration(new SmppSMSProviderLogConfiguration());
			modelBuilder.ApplyConfiguration(new SMSMessageConfiguration());
			modelBuilder.ApplyConfiguration(new SmsSenderProtocolConfiguration());
		}

		/// <summary>
		/// Migrate applies every migration the database has not yet recorded, in order. It creates
		/// the database if it is missing and throws if a migration fails.
		/// </summary>
		public void ApplyMigrations() => Database.Migrate();
	}
}
