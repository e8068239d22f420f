/*
 * Contract for one parameterless call that applies database migrations.
 */
namespace Talneren.SMSSender.Data.Interfaces
{
    public interface IMigrator
    {
        void ApplyMigrations();
    }
}
