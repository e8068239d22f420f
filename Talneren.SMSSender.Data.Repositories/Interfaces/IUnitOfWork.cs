/*
 * Declares committing pending changes, either synchronously or asynchronously.
 */
using System.Threading.Tasks;

namespace Talneren.SMSSender.Data.Repositories.Interfaces
{
    public interface IUnitOfWork
    {
        void Save();
        Task SaveAsync();
    }
}
