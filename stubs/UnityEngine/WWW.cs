// Stand-in for UnityEngine.WWW: a real HTTP request made with System.Net.Http.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        readonly Task m_Task;
        volatile bool m_IsDone;
        string m_Error;
        byte[] m_Bytes = new byte[0];

        public WWW(string url)
        {
            this.url = url;
            m_Task = Fetch(url);
        }

        async Task Fetch(string url)
        {
            try
            {
                using (HttpResponseMessage response = await s_Client.GetAsync(url).ConfigureAwait(false))
                {
                    m_Bytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    if (!response.IsSuccessStatusCode)
                        m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                m_Error = e.GetBaseException().Message;
            }
            finally
            {
                m_IsDone = true;
            }
        }

        public string url { get; private set; }

        public bool isDone { get { return m_IsDone; } }

        public string error { get { return m_IsDone ? m_Error : null; } }

        public byte[] bytes { get { return m_IsDone ? m_Bytes : new byte[0]; } }

        public string text { get { return m_IsDone ? System.Text.Encoding.UTF8.GetString(m_Bytes) : ""; } }

        public override bool keepWaiting { get { return !m_IsDone; } }

        public void Dispose() { }
    }
}
