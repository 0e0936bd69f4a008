// Stand-in for the Unity engine: WWW, a GET of an http(s) or file URL on a background task.
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        /// <summary>Environment setting "host:port": when given, http(s) requests for the code's web hosts
        /// (all under the reserved .example domain) go to that address, as plain HTTP.</summary>
        public const string SERVER_ADDR_SETTING = "WEB_SERVER_ADDR";

        static readonly HttpClient s_Client = new HttpClient();

        readonly CancellationTokenSource m_Cancel = new CancellationTokenSource();
        volatile bool m_Done;
        string m_Error;
        byte[] m_Bytes;

        readonly string m_Url;

        /// <summary>The address a request for uri goes to: with the setting given, the code's web hosts map
        /// to it as plain HTTP; other addresses stay. The host's own HTTP lookups use it too.</summary>
        public static Uri ToWebServer(Uri uri)
        {
            string setting = Environment.GetEnvironmentVariable(SERVER_ADDR_SETTING);
            if (string.IsNullOrEmpty(setting) || !uri.Host.EndsWith(".example", StringComparison.OrdinalIgnoreCase))
                return uri;
            int colon = setting.LastIndexOf(':');
            return new UriBuilder(uri) { Scheme = "http", Host = setting.Substring(0, colon), Port = int.Parse(setting.Substring(colon + 1)) }.Uri;
        }

        public WWW(string url)
        {
            m_Url = url;
            Task.Run(() => Fetch(url));
        }

        async Task Fetch(string url)
        {
            try
            {
                Uri uri = new Uri(url);
                if (uri.IsFile)
                {
                    m_Bytes = await File.ReadAllBytesAsync(uri.LocalPath, m_Cancel.Token);
                }
                else
                {
                    using (HttpResponseMessage response = await s_Client.GetAsync(ToWebServer(uri), m_Cancel.Token))
                    {
                        m_Bytes = await response.Content.ReadAsByteArrayAsync(m_Cancel.Token);
                        if (!response.IsSuccessStatusCode)
                            m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                m_Error = e.Message;
            }
            m_Done = true;
        }

        public bool isDone { get { return m_Done; } }

        // null on success.
        public string error { get { return m_Done ? m_Error : null; } }

        public byte[] bytes { get { return m_Done ? m_Bytes : null; } }

        public string text { get { return m_Done && m_Bytes != null ? Encoding.UTF8.GetString(m_Bytes) : ""; } }

        // The size comes from a PNG header; anything else gives the engine's 8x8 placeholder.
        public Texture2D texture
        {
            get
            {
                byte[] b = bytes;
                if (b != null && b.Length >= 24 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G')
                    return new Texture2D(BigEndian(b, 16), BigEndian(b, 20));
                return new Texture2D(8, 8);
            }
        }

        static int BigEndian(byte[] b, int i) { return (b[i] << 24) | (b[i + 1] << 16) | (b[i + 2] << 8) | b[i + 3]; }

        public AudioClip GetAudioClip(bool threeD, bool stream)
        {
            AudioClip clip = new AudioClip(Path.GetFileNameWithoutExtension(m_Url), 0f);
            clip.m_Www = this;
            return clip;
        }

        public void Dispose() { m_Cancel.Cancel(); }

        public static string UnEscapeURL(string s) { return WebUtility.UrlDecode(s); }
    }
}
