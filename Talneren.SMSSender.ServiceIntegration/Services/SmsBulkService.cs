/*
 * Stops a bulk on the remote service by posting the bulk's Guid as JSON to the stopbulk endpoint
 * through HttpRequestHelper. It returns the response text unchanged. The address and optional
 * bearer token given at construction are used for every call.
 */
using Newtonsoft.Json;
using Talneren.SMSSender.ServiceIntegration.Dtos;
using Talneren.SMSSender.ServiceIntegration.Helpers;
using System;
using System.Threading.Tasks;

namespace Talneren.SMSSender.ServiceIntegration.Services
{
    public class SmsBulkService
    {
        private readonly string _serviceAddress;
        private readonly string _serviceToken;
        private readonly HttpRequestHelper _httpRequestHelper;

        public SmsBulkService(string serviceAddress, string serviceToken = null)
        {
            this._serviceAddress = serviceAddress;
            this._serviceToken = serviceToken;
            this._httpRequestHelper = new HttpRequestHelper();
        }

        public async Task<string> StopBulk(Guid bulkId)
        {
            // Serialized as a quoted JSON string, the same body shape DeleteSmsProvider sends.
            var json = JsonConvert.SerializeObject(bulkId);
            var httpWebRequest = await this._httpRequestHelper.GetRequest($"{this._serviceAddress}/api/SmsBulk/stopbulk", this._serviceToken, json);

            return await this._httpRequestHelper.GetResult(httpWebRequest);
        }
    }
}
