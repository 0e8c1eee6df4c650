// Stand-in for the Unity engine (UnityEngine): WWW, a real HTTP request (GET, or POST with a body) that a coroutine can wait on.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        private static readonly HttpClient s_client = new HttpClient { Timeout = TimeSpan.FromSeconds(15) };

        private readonly object m_lock = new object();
        private bool m_done;
        private string m_error;
        private byte[] m_bytes = new byte[0];

        public WWW(string url) : this(url, null)
        {
        }

        public WWW(string url, byte[] postData)
        {
            Task.Run(() => Fetch(url, postData));
        }

        public bool isDone
        {
            get
            {
                lock (m_lock)
                {
                    return m_done;
                }
            }
        }

        public string error
        {
            get
            {
                lock (m_lock)
                {
                    return m_error;
                }
            }
        }

        public byte[] bytes
        {
            get
            {
                lock (m_lock)
                {
                    return m_bytes;
                }
            }
        }

        public string text
        {
            // Always decodes as UTF-8, whereas Unity's WWW uses the charset named in the response
            // headers when there is one.
            get { return System.Text.Encoding.UTF8.GetString(bytes); }
        }

        public override bool keepWaiting
        {
            get { return !isDone; }
        }

        public void Dispose()
        {
        }

        private async Task Fetch(string address, byte[] postData)
        {
            string failure = null;
            byte[] body = new byte[0];
            try
            {
                HttpResponseMessage response;
                if (postData != null)
                {
                    ByteArrayContent content = new ByteArrayContent(postData);
                    content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
                    response = await s_client.PostAsync(address, content).ConfigureAwait(false);
                }
                else
                {
                    response = await s_client.GetAsync(address).ConfigureAwait(false);
                }
                body = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                if (!response.IsSuccessStatusCode)
                {
                    failure = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                failure = e.InnerException != null ? e.InnerException.Message : e.Message;
                if (string.IsNullOrEmpty(failure))
                {
                    failure = e.GetType().Name;
                }
            }
            lock (m_lock)
            {
                m_error = failure;
                m_bytes = body;
                m_done = true;
            }
        }
    }
}
