// Stand-in for the Unity engine's WWW (no engine on this machine): a real HTTP request (POST of a
// form); a coroutine yielding it waits until it ends.
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW
    {
        static readonly HttpClient s_client = new HttpClient();

        readonly Task m_request;
        volatile bool m_done;
        byte[] m_bytes = new byte[0];
        string m_error;

        public WWW(string url, WWWForm form)
        {
            m_request = Task.Run(async () =>
            {
                try
                {
                    HttpResponseMessage response = await s_client.PostAsync(url, new FormUrlEncodedContent(form.m_fields));
                    m_bytes = await response.Content.ReadAsByteArrayAsync();
                    if (!response.IsSuccessStatusCode) m_error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
                catch (Exception e)
                {
                    m_error = e.Message;
                }
                m_done = true;
            });
        }

        // Frames here take no real time, so a coroutine yielding the request blocks the frame until
        // the answer is in (it then resumes on the frame after it yielded).
        internal void WaitDone() { m_request.Wait(); }

        // Null when the request succeeded (2xx), else what went wrong.
        public string error { get { return m_done ? m_error : null; } }

        public string text { get { return m_done ? Encoding.UTF8.GetString(m_bytes) : ""; } }
    }
}
