/*
 * Declares create, edit, delete and list operations for SMPP provider connections, exchanged as
 * SmppSmsProviderDto objects; deletion takes only the connection id.
 */
using Talneren.SMSSender.Domain.Dto;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Talneren.SMSSender.Domain.Interfaces
{
    public interface ISmppSmsProviderService
    {
        Task CreateConnection(SmppSmsProviderDto smppSmsProviderDto);
        Task EditConnection(SmppSmsProviderDto smppSmsProviderDto);
        Task DeleteConnection(Guid connectionId);       
        Task<List<SmppSmsProviderDto>> GetAll();
    }
}
