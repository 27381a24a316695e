// Stand-in for UnityEngine.WWW: a real HTTP request made with System.Net.Http.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction
    {
        /// <summary>
        /// Requests fail with an error after 30 seconds here, whereas Unity's WWW sets no timeout
        /// of its own.
        /// </summary>
        static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        readonly Task m_Task;
        volatile bool m_IsDone;
        string m_Error;
        byte[] m_Bytes = new byte[0];

        public WWW(string url) : this(url, null, null) { }

        // With post data the request is a POST carrying it, else a GET.
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
            if (postData != null)
            {
                request.Content = new ByteArrayContent(postData);
                request.Content.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
            }
            if (headers != null)
            {
                foreach (KeyValuePair<string, string> h in headers)
                {
                    if (request.Content != null && h.Key.StartsWith("Content-", StringComparison.OrdinalIgnoreCase))
                    {
                        request.Content.Headers.Remove(h.Key);
                        request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    }
                    else
                    {
                        request.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    }
                }
            }
            m_Task = Fetch(request);
        }

        async Task Fetch(HttpRequestMessage request)
        {
            try
            {
                using (request)
                using (HttpResponseMessage response = await s_Client.SendAsync(request).ConfigureAwait(false))
                {
                    m_Bytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    if (!response.IsSuccessStatusCode)
                        m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                // Network failures report .NET's exception message, so the wording differs from
                // the error text Unity gives for the same failure.
                m_Error = e.GetBaseException().Message;
            }
            finally
            {
                m_IsDone = true;
            }
        }

        public bool isDone { get { return m_IsDone; } }

        public string error { get { return m_IsDone ? m_Error : null; } }

        public string text { get { return m_IsDone ? System.Text.Encoding.UTF8.GetString(m_Bytes) : ""; } }

        public override bool keepWaiting { get { return !m_IsDone; } }
    }
}
