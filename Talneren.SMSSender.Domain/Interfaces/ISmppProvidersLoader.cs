/*
 * Declares loading active SMPP connections, or adding one by provider id, reading providers from a
 * repository the caller supplies.
 */
using Talneren.SMSSender.Data.Model;
using Talneren.SMSSender.Data.Repositories.Interfaces;
using System;
using System.Threading.Tasks;

namespace Talneren.SMSSender.Domain.Interfaces
{
    public interface ISmppProvidersLoader
    {
        Task LoadActiveConnections(IRepository<SmppSMSProvider> providersRepository);
        Task AddConnection(Guid providerId, IRepository<SmppSMSProvider> providersRepository);
    }
}
