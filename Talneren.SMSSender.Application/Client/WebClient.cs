/*
 * Makes a blocking web request to a URL, with optional caller-supplied headers, and returns the
 * whole response body as one string.
 */
using System;
using System.IO;
using System.Net;

namespace Talneren.SMSSender.Application.Client
{
    public class WebClient : IWebClient
    {
        public string SendRequest(string url, WebHeaderCollection headers = null)
        {
            string responseText;

            var webRequest = WebRequest.Create(url);

            if (headers != null)
            {
                // The collection overload copies every header onto the request.
                webRequest.Headers.Add(headers);
            }

            using (var response = webRequest.GetResponse())
            {
                using (var responseStream = response.GetResponseStream())
                {
                    // A null response stream throws InvalidOperationException rather than reaching
                    // the reader; the nested usings dispose the reader, the stream and then the
                    // response, in that order.
                    using (var streamReader = new StreamReader(responseStream ?? throw new InvalidOperationException()))
                    {
                        responseText = streamReader.ReadToEnd();
                    }
                }
            }

            return responseText;
        }
    }

    public interface IWebClient
    {
        string SendRequest(string url, WebHeaderCollection headers = null);
    }
}
