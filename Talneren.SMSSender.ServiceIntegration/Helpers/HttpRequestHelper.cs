/*
 * Builds and runs JSON HTTP requests for the service classes. GetRequest prepares an
 * HttpWebRequest and, for POST, writes the body. GetResult then fetches the response and reads it
 * all as text, so callers pass GetRequest's result to GetResult in that order.
 */
using System;
using System.IO;
using System.Net;
using System.Threading.Tasks;

namespace Talneren.SMSSender.ServiceIntegration.Helpers
{
    internal class HttpRequestHelper
    {
        internal async Task<HttpWebRequest> GetRequest(string serviceAddress, string serviceToken, string body, string method = "POST")
        {
            var httpWebRequest = (HttpWebRequest)WebRequest.Create(serviceAddress);
            httpWebRequest.Method = method;
            httpWebRequest.ContentType = "application/json";
            // A null token sends no Authorization header.
            if (serviceToken != null)
            {
                httpWebRequest.Headers.Add(HttpRequestHeader.Authorization, "Bearer " + serviceToken);
            }

            // Only POST gets a body, so a GET ignores the body argument.
            if (method == "POST")
            {
                using (var streamWriter = new StreamWriter(httpWebRequest.GetRequestStream()))
                {
                    await streamWriter.WriteAsync(body);
                }
            }

            return httpWebRequest;
        }

        internal async Task<string> GetResult(HttpWebRequest httpWebRequest)
        {
            // GetResponse blocks until the reply arrives and throws WebException on error status
            // codes, so failures reach callers as exceptions.
            var httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();

            string responseService = "";
            using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
            {
                responseService = await streamReader.ReadToEndAsync();
            }

            return responseService;
        }
    }
}
