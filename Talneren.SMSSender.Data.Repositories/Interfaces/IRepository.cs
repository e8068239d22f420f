/*
 * Declares generic data access for entities looked up by a Guid id: reads of all rows, of filtered
 * rows and of single items, plus create, update, detach, delete and range operations, most with an
 * asynchronous twin. Predicates are expression trees, so an implementation can turn them into
 * queries. There is no save method, so writes made through it stay pending until something else
 * saves them.
 */
using Talneren.SMSSender.Data.Interfaces;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq.Expressions;

namespace Talneren.SMSSender.Data.Repositories.Interfaces
{
    public interface IRepository<TEntity>
        : IDisposable
        where TEntity : class, IEntity
    {
        IEnumerable<TEntity> GetAll();

        Task<IEnumerable<TEntity>> GetAllAsync();

        IEnumerable<TEntity> GetByFilter(Expression<Func<TEntity, bool>> predicate);

        Task<IEnumerable<TEntity>> GetByFilterAsync(Expression<Func<TEntity, bool>> predicate);

        TEntity GetItem(Guid id);

        Task<TEntity> GetItemAsync(Guid id);

        TEntity GetItemByFilter(Expression<Func<TEntity, bool>> predicate);

        Task<TEntity> GetItemByFilterAsync(Expression<Func<TEntity, bool>> predicate);

        void Create(TEntity item);

        Task CreateAsync(TEntity item);

        void Update(TEntity item);

        void Detach(TEntity item);

        void Delete(Guid id);

        Task DeleteAsync(Guid id);

        void AddRange(IEnumerable<TEntity> items);

        Task AddRangeAsync(IEnumerable<TEntity> items);

        void DeleteRange(IEnumerable<TEntity> items);
    }
}
