/*
 * Wraps the remote service's provider endpoints. Each method serializes its argument with
 * Newtonsoft.Json and builds a request for a path under the service address through
 * HttpRequestHelper, then awaits GetResult. Create, edit and delete are POSTs that return the raw
 * response text, while the list call is a GET whose text is deserialized. The address and optional
 * bearer token are fixed at construction and shared by every call.
 */
using Newtonsoft.Json;
using Talneren.SMSSender.ServiceIntegration.Dtos;
using Talneren.SMSSender.ServiceIntegration.Helpers;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Talneren.SMSSender.ServiceIntegration.Services
{
    public class ProviderServices
    {
        private readonly string _serviceAddress;
        private readonly string _serviceToken;
        private readonly HttpRequestHelper _httpRequestHelper;

        /// <summary>
        /// A trailing slash on serviceAddress would yield a double slash, since each path is
        /// appended after a literal '/'. A null token leaves requests without authorization.
        /// </summary>
        public ProviderServices(string serviceAddress, string serviceToken = null)
        {
            this._serviceAddress = serviceAddress;
            this._serviceToken = serviceToken;
            this._httpRequestHelper = new HttpRequestHelper();
        }

        public async Task<string> AddSmsProvider(SmsProviderDto provider)
        {
            var json = JsonConvert.SerializeObject(provider);
            var httpWebRequest = await this._httpRequestHelper.GetRequest($"{this._serviceAddress}/api/ServiceProvider/create", this._serviceToken, json);

            return await this._httpRequestHelper.GetResult(httpWebRequest);
        }

        public async Task<string> EditSmsProvider(SmsProviderDto provider)
        {
            var json = JsonConvert.SerializeObject(provider);
            var httpWebRequest = await this._httpRequestHelper.GetRequest($"{this._serviceAddress}/api/ServiceProvider/edit", this._serviceToken, json);

            return await this._httpRequestHelper.GetResult(httpWebRequest);
        }

        public async Task<string> DeleteSmsProvider(Guid providerId)
        {
            // The body is the bare Guid as a JSON string, for example
            // "3f2504e0-4f89-11d3-9a0c-0305e82c3301" with its quotes, not an object.
            var json = JsonConvert.SerializeObject(providerId);
            var httpWebRequest = await this._httpRequestHelper.GetRequest($"{this._serviceAddress}/api/ServiceProvider/delete", this._serviceToken, json);

            return await this._httpRequestHelper.GetResult(httpWebRequest);
        }

        public async Task<List<SmsProviderDto>> GetSmsProviders()
        {
            var httpWebRequest = await this._httpRequestHelper.GetRequest($"{this._serviceAddress}/api/ServiceProvider", this._serviceToken, null, "GET");

            // If the response text is JSON null, this returns null rather than an empty list.
            return JsonConvert.DeserializeObject<List<SmsProviderDto>>(await this._httpRequestHelper.GetResult(httpWebRequest));
        }
    }
}
