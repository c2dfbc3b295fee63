// Stand-in for UnityEngine.WWW: a real HTTP request run in the background and polled through
// isDone; a non-success status sets error as Unity 4 does.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        private static readonly HttpClient client = new HttpClient();

        internal static int pending;

        private readonly CancellationTokenSource cancel = new CancellationTokenSource();

        private volatile bool done;

        private string responseText;

        private string responseError;

        public WWW(string url) : this(url, null, null)
        {
        }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;

            HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);

            if (postData != null)
            {
                request.Content = new ByteArrayContent(postData);

                // Here the headers go on the body's content headers, and only when there is a
                // body; Unity's WWW sets them on the request itself.
                if (headers != null)
                {
                    foreach (KeyValuePair<string, string> h in headers)
                    {
                        request.Content.Headers.Remove(h.Key);
                        request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    }
                }
            }

            Interlocked.Increment(ref pending);
            Send(request);
        }

        private async void Send(HttpRequestMessage request)
        {
            try
            {
                HttpResponseMessage response = await client.SendAsync(request, cancel.Token);
                byte[] body = await response.Content.ReadAsByteArrayAsync();

                responseText = Encoding.UTF8.GetString(body);

                if (!response.IsSuccessStatusCode)
                {
                    responseError = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                responseError = e.Message;
            }
            finally
            {
                Interlocked.Decrement(ref pending);
                done = true;
            }
        }

        public string url { get; private set; }

        public bool isDone
        {
            get { return done; }
        }

        public string text
        {
            get { return done ? responseText ?? string.Empty : string.Empty; }
        }

        public string error
        {
            get { return done ? responseError : null; }
        }

        public void Dispose()
        {
            cancel.Cancel();
        }

        public static string EscapeURL(string s)
        {
            return Uri.EscapeDataString(s ?? string.Empty).Replace("%20", "+");
        }
    }
}
