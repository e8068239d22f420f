/*
 * Declares an internal helper class whose only member is an empty constructor.
 */
using System.Net.Http;

namespace Talneren.SMSSender.ServiceIntegration.Helpers
{
    internal class HttpClientHelper
    {
        public HttpClientHelper()
        {
        }
    }
}
