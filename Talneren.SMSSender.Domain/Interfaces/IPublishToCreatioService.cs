/*
 * Declares two asynchronous publish operations, one for provider logs and one for SMS information.
 */
using System.Threading.Tasks;

namespace Talneren.SMSSender.Domain.Interfaces
{
    public interface IPublishToCreatioService
    {
        Task PublishProviderLog();
        Task PublishSmsInfo();
    }
}
