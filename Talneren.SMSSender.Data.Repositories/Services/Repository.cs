/*
 * Implements the generic repository on top of an Entity Framework Core DbSet taken from the
 * injected ApplicationContext. Reads query the set or use Find. Writes only change the context's
 * change tracker, and they reach the database when that context is saved, for example through
 * UnitOfWork. Repository and UnitOfWork each receive a context, so their work is saved together
 * only when both get the same instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Talneren.SMSSender.Data.Context;
using Talneren.SMSSender.Data.Interfaces;
using Talneren.SMSSender.Data.Repositories.Interfaces;
using System.Linq.Expressions;

namespace Talneren.SMSSender.Data.Repositories.Services
{
    public class Repository<TEntity> : IRepository<TEntity>
        where TEntity : class, IEntity
    {
        private ApplicationContext _context;

        private readonly DbSet<TEntity> _dbSet;

        public Repository(ApplicationContext context)
        {
            _context = context;
            // The set is fetched once, and every operation below goes through it.
            _dbSet = context.Set<TEntity>();
        }

        public void Create(TEntity item)
        {
            _dbSet.Add(item);
        }

        public void Delete(Guid id)
        {
            // Find returns an already tracked entity before querying the database. An unknown id
            // is silently ignored.
            TEntity item = _dbSet.Find(id);
            if (item != null)
                _dbSet.Remove(item);
        }

        public IEnumerable<TEntity> GetAll()
        {
            // Returns a query that hasn't run yet. It executes on each enumeration, and its
            // untracked results need Update before changes to them are saved.
            return _dbSet.AsNoTracking();
        }

        public async Task<IEnumerable<TEntity>> GetAllAsync()
        {
            // Unlike GetAll, this runs the query immediately and tracks the returned entities.
            return await _dbSet.ToListAsync();
        }

        public IEnumerable<TEntity> GetByFilter(Expression<Func<TEntity, bool>> predicate)
        {
            return _dbSet.AsNoTracking().Where(predicate).ToList();
        }

        public async Task<IEnumerable<TEntity>> GetByFilterAsync(Expression<Func<TEntity, bool>> predicate)
        {
            return await _dbSet.AsNoTracking().Where(predicate).ToListAsync();
        }

        public TEntity GetItem(Guid id)
        {
            return _dbSet.Find(id);
        }

        public TEntity GetItemByFilter(Expression<Func<TEntity, bool>> predicate)
        {
            // Tracked query that returns the first match or null, so changes to the result are
            // saved without calling Update.
            return _dbSet.FirstOrDefault(predicate);
        }

        public async Task<TEntity> GetItemByFilterAsync(Expression<Func<TEntity, bool>> predicate)
        {
            return await _dbSet.FirstOrDefaultAsync(predicate);
        }

        public void Update(TEntity item)
        {
            // Attaches the entity if it isn't tracked and flags all its properties as changed, so
            // the next save writes every column.
            _context.Entry(item).State = EntityState.Modified;
        }

        public void Detach(TEntity item)
        {
            // Stops tracking the entity, so its pending changes are dropped from the next save.
            _context.Entry(item).State = EntityState.Detached;
        }

        public async Task<TEntity> GetItemAsync(Guid id)
        {
            return await _dbSet.FindAsync(id);
        }

        public async Task CreateAsync(TEntity item)
        {
            await _dbSet.AddAsync(item);
        }

        public async Task DeleteAsync(Guid id)
        {
            TEntity item = await _dbSet.FindAsync(id);
            if (item != null)
                _dbSet.Remove(item);
        }

        public void AddRange(IEnumerable<TEntity> items)
        {
            _dbSet.AddRange(items);
        }

        public async Task AddRangeAsync(IEnumerable<TEntity> items)
        {
            await _dbSet.AddRangeAsync(items);
        }

        public void DeleteRange(IEnumerable<TEntity> items)
        {
            _dbSet.RemoveRange(items);
        }

        public void Dispose()
        {

        }
    }
}
