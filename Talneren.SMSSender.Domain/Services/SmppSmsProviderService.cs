/*
 * Manages SMPP provider records and keeps the set of open connections in step with them. Each
 * write first saves the entity through the unit of work and then adjusts ActiveSmppConnections.
 * Create opens a connection when the provider is Active, edit disposes any open connection and
 * reopens it when Active, and delete removes and disposes it. New connections are built by an
 * ISmppProvidersLoader resolved from a freshly created DI scope.
 */
using Microsoft.Extensions.DependencyInjection;
using Talneren.SMSSender.Data.Model;
using Talneren.SMSSender.Data.Repositories.Interfaces;
using Talneren.SMSSender.Domain.Dto;
using Talneren.SMSSender.Domain.Interfaces;
using Talneren.SMSSender.SmppSender.Connection;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Talneren.SMSSender.Domain.Services
{
    public class SmppSmsProviderService : ISmppSmsProviderService
    {
        private readonly IRepository<SmppSMSProvider> _providerRepository;
        private readonly IUnitOfWork _unitOfWork;
        private readonly IEntityDtoMapper _entityDtoMapper;
        private readonly ActiveSmppConnections _activeSmppConnections;
        private readonly IServiceProvider _serviceProvider;

        public SmppSmsProviderService(IRepository<SmppSMSProvider> providerRepository,
            IUnitOfWork unitOfWork,
            IEntityDtoMapper entityDtoMapper,
            ActiveSmppConnections activeSmppConnections,
            IServiceProvider serviceProvider)
        {
            _providerRepository = providerRepository;
            _unitOfWork = unitOfWork;
            _entityDtoMapper = entityDtoMapper;
            _activeSmppConnections = activeSmppConnections;
            _serviceProvider = serviceProvider;
        }

        public async Task CreateConnection(SmppSmsProviderDto smppSmsProviderDto)
        {
            await CreateEntity(smppSmsProviderDto);

            if (smppSmsProviderDto.Active)
            {
                // A new scope gives the loader and the repository it queries their own scoped
                // instances, separate from this service's unit of work.
                var scope = _serviceProvider.CreateScope();
                var providersRepository = scope.ServiceProvider.GetService<IRepository<SmppSMSProvider>>();

                var smppProvidersLoader = scope.ServiceProvider.GetService<ISmppProvidersLoader>();
                // The loader reads the provider back by the DTO's Id, so the row saved above is
                // found only if it carries that Id.
                await smppProvidersLoader.AddConnection(smppSmsProviderDto.Id, providersRepository);
            }
        }

        private async Task CreateEntity(SmppSmsProviderDto smppSmsProviderDto)
        {
            var smppSmsProvider = _entityDtoMapper.SmppSmsProvider.MapperFromDto.Map<SmppSMSProvider>(smppSmsProviderDto);

            _providerRepository.Create(smppSmsProvider);
            await _unitOfWork.SaveAsync();
        }

        public async Task DeleteConnection(Guid connectionId)
        {
            await DeleteEntity(connectionId);

            // Get returns null when no connection is open for the id, for example for an inactive
            // provider.
            var activeConnection = _activeSmppConnections.Get(connectionId);
            if (activeConnection != null)
            {
                // The connection is removed from the registry before disposal, so later lookups do
                // not return a connection that is shutting down.
                _activeSmppConnections.Remove(connectionId);
                activeConnection.Dispose();
            }
        }

        private async Task DeleteEntity(Guid connectionId)
        {
            await _providerRepository.DeleteAsync(connectionId);
            await _unitOfWork.SaveAsync();
        }

        public async Task EditConnection(SmppSmsProviderDto smppSmsProviderDto)
        {
            await EditEntity(smppSmsProviderDto);

            // The open connection is always torn down, even when only non-connection fields
            // changed. Example: Active going from true to false disposes the connection and opens
            // nothing; false to true has nothing to dispose and opens a new one.
            var activeConnection = _activeSmppConnections.Get(smppSmsProviderDto.Id);
            if (activeConnection != null)
            {
                _activeSmppConnections.Remove(smppSmsProviderDto.Id);
                activeConnection.Dispose();
            }

            if (smppSmsProviderDto.Active)
            {
                var scope = _serviceProvider.CreateScope();
                var providersRepository = scope.ServiceProvider.GetService<IRepository<SmppSMSProvider>>();

                var smppProvidersLoader = scope.ServiceProvider.GetService<ISmppProvidersLoader>();
                await smppProvidersLoader.AddConnection(smppSmsProviderDto.Id, providersRepository);
            }
        }

        private async Task EditEntity(SmppSmsProviderDto smppSmsProviderDto)
        {
            // Maps a new entity from the DTO and updates it, so the stored row takes every mapped
            // DTO field.
            var smppSmsProvider = _entityDtoMapper.SmppSmsProvider.MapperFromDto.Map<SmppSMSProvider>(smppSmsProviderDto);

            _providerRepository.Update(smppSmsProvider);
            await _unitOfWork.SaveAsync();
        }

        public async Task<List<SmppSmsProviderDto>> GetAll()
        {
            var entities = await _providerRepository.GetAllAsync();
            // Every provider is returned, inactive ones included, each mapped to a DTO.
            return entities.Select(p => { return _entityDtoMapper.SmppSmsProvider.MapperToDto.Map<SmppSmsProviderDto>(p); }).ToList();
        }
    }
}
