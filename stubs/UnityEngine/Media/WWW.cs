// Stands in for Unity 5's WWW: real HTTP through one shared HttpClient, so cookies are kept between
// requests. A coroutine's `yield return www` waits while keepWaiting (the request is not done); as simulated frames
// outrun real time, asking keepWaiting first gives the request up to 10 s of real time to finish.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        static readonly CookieContainer s_Cookies = new CookieContainer();
        static readonly HttpClient s_Client = new HttpClient(new HttpClientHandler { CookieContainer = s_Cookies, UseCookies = true });

        volatile bool m_Done;
        readonly Task m_Sending;
        byte[] m_Bytes = new byte[0];
        string m_Error;
        readonly Dictionary<string, string> m_ResponseHeaders = new Dictionary<string, string>();

        public string url { get; private set; }

        public WWW(string url) : this(url, null, null) { }

        public WWW(string url, byte[] postData) : this(url, postData, null) { }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
            if (postData != null) request.Content = new ByteArrayContent(postData);
            if (headers != null)
            {
                foreach (var h in headers)
                {
                    if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value) && request.Content != null)
                    {
                        request.Content.Headers.Remove(h.Key);
                        request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    }
                }
            }
            if (postData != null && request.Content.Headers.ContentType == null)
                request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
            m_Sending = Send(request);
        }

        async Task Send(HttpRequestMessage request)
        {
            try
            {
                using (HttpResponseMessage response = await s_Client.SendAsync(request).ConfigureAwait(false))
                {
                    m_ResponseHeaders["STATUS"] = string.Format("HTTP/{0} {1} {2}", response.Version, (int)response.StatusCode, response.ReasonPhrase);
                    foreach (var h in response.Headers) m_ResponseHeaders[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
                    foreach (var h in response.Content.Headers) m_ResponseHeaders[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
                    m_Bytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    if (!response.IsSuccessStatusCode) m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                m_Error = e.InnerException != null ? e.InnerException.Message : e.Message;
            }
            finally
            {
                m_Done = true;
            }
        }

        public bool isDone { get { return m_Done; } }
        public bool keepWaiting { get { m_Sending.Wait(TimeSpan.FromSeconds(10)); return !m_Done; } }
        public string error { get { return m_Done ? m_Error : null; } }
        public string text { get { return m_Done ? Encoding.UTF8.GetString(m_Bytes) : ""; } }
        public Dictionary<string, string> responseHeaders { get { return m_ResponseHeaders; } }

        /// <summary>
        /// Does nothing here, so a request still in flight runs on to its end and fills this
        /// object, whereas Unity's Dispose aborts a download in progress and frees the object.
        /// </summary>
        public void Dispose() { }
    }
}
