/*
 * Commits every change tracked by the injected ApplicationContext with a single SaveChanges call.
 * It also disposes that context when the unit of work itself is disposed.
 */
using System;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Talneren.SMSSender.Data.Context;
using Talneren.SMSSender.Data.Interfaces;
using Talneren.SMSSender.Data.Repositories.Interfaces;

namespace Talneren.SMSSender.Data.Repositories.Services
{
    public class UnitOfWork : IUnitOfWork
    {
        private bool disposedValue;
        private readonly ApplicationContext _context;

        public UnitOfWork(ApplicationContext context)
        {
            _context = context;
        }

        public void Save()
        {
            _context.SaveChanges();
        }

        public async Task SaveAsync()
        {
            await _context.SaveChangesAsync();
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    // This ends the context for every repository sharing it, so pending work must
                    // be saved first.
                    _context.Dispose();
                }
            }
            // Set after the check, so repeated calls never dispose the context twice.
            disposedValue = true;
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
    }
}
