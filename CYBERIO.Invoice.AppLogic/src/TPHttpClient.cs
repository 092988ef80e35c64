/*
 * Sends JSON requests to RequestUrl and deserializes the JSON reply into T. The three public
 * methods only build the request call. Post creates a fresh HttpClient over ClientEncryptHandler
 * each time, copies the given headers onto it, runs the call under a cancellation token driven by
 * Timeout, and turns a cancellation into TimeoutException. A non-success status throws, and a
 * successful body is deserialized with Newtonsoft.Json.
 */
using CYBERIO.Invoice.MessageHandler;
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace CYBERIO.Invoice
{
    public class TPHttpClient
    {

        public TPHttpClient()
        { }

        public TPHttpClient(string requestUrl, int timeout)
        {
            Timeout = timeout;
            RequestUrl = requestUrl;
        }

        /// <summary>
        /// Milliseconds, given to CancellationTokenSource in Post.
        /// </summary>
        public int Timeout { get; set; }

        public string RequestUrl { get; set; }

        public T PostJsonRequest<T>(object jsonObject, System.Collections.Generic.Dictionary<string, string> headers = null)
        {
            var jsonString = JsonConvert.SerializeObject(jsonObject);

            return Post<T>(func: (HttpClient client, CancellationToken token) => client.PostAsync(RequestUrl, new StringContent(jsonString , Encoding.UTF8, "application/json") , token), headers);
        }

        public T PostRequest<T>(System.Collections.Generic.Dictionary<string, string> headers = null)
        {
            // Fixed placeholder body, sent when a POST needs no payload.
            var jsonString = "{\"\":\"\"}";

            return Post<T>(func: (HttpClient client, CancellationToken token) => client.PostAsync(RequestUrl, new StringContent(jsonString, Encoding.UTF8, "application/json"), token), headers);
        }

        public T GetRequest<T>(System.Collections.Generic.Dictionary<string, string> headers = null)
        {

            // Despite going through Post, this sends a GET with no body.
            return Post<T>(func: (HttpClient client, CancellationToken token) => client.SendAsync(new HttpRequestMessage(HttpMethod.Get, RequestUrl), token), headers);
        }

        private T Post<T>(Func<HttpClient, CancellationToken, Task<HttpResponseMessage>> func, System.Collections.Generic.Dictionary<string, string> headers)
        {
            using HttpClient client = new HttpClient(new ClientEncryptHandler());

            client.BaseAddress = new Uri(RequestUrl);

            if(headers != null)
            {
                foreach(var key in headers.Keys) client.DefaultRequestHeaders.Add(key, headers[key]);
            }

            // The timer starts here, so the limit covers the whole call made by func; e.g. Timeout
            // 5000 cancels the token after five seconds.
            var source = new CancellationTokenSource(Timeout);
            Exception ex = null;
            HttpResponseMessage responseMessage = null;
            var responseModel = default(T);

            try
            {
                responseMessage = func.Invoke(client, source.Token)
                       .ContinueWith(r =>
                       {
                           // Faulted or canceled tasks also count as completed, so reading
                           // r.Result rethrows their error, which reaches the catch below wrapped
                           // in AggregateException.
                           if (r.IsCompleted)
                           {
                               return r.Result;
                           }
                           else if (r.IsCanceled)
                           {
                               ex = new TimeoutException();
                           }
                           else if (r.Exception is not null)
                           {
                               ex = r.Exception.InnerException;
                           }
                           return null;
                       })
                       .Result;
            }
            catch (AggregateException aex)
            {
                var inner = (Exception)aex;

                // Walks the inner-exception chain looking for a TaskCanceledException, the sign
                // that the token ran out.
                do
                {
                    inner = inner.InnerException;

                    if (inner is TaskCanceledException)
                    {
                        ex = inner;
                        break;
                    }
                }
                while (inner != null);

                if (ex is null)
                {
                    throw aex;
                }

                // A timeout becomes a TimeoutException with the cancellation as its inner
                // exception; anything else is rethrown as the original AggregateException.
                throw new TimeoutException(string.Empty, ex);
            }

            if (responseMessage is not null)
            {
                if (!responseMessage.IsSuccessStatusCode)
                {
                    // The message is the status name, e.g. NotFound for 404.
                    throw new Exception(responseMessage.StatusCode.ToString());
                }

                responseModel = JsonConvert.DeserializeObject<T>(responseMessage.Content.ReadAsStringAsync().Result);
            }

            // Stays default(T) when no response message was obtained.
            return responseModel;
        }

    }
}
